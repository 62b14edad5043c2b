/*
 * Item effect that gives Dusty shields, one message per shield, and shows the count as floating
 * text.
 */
using System;
using System.Linq;
using IXVELIX;

namespace ItemEffects
{
    public class EEGainShield : EventEffectBase
    {
        public EEGainShield(Func<float, float> getAmountFunction) : base(getAmountFunction) {}
        public override string GetDescription(float effectPower, bool available) {
            int shields = EvaluatePowerInt(effectPower);
            // A rounded count of 1 reads "Gain 1 shield", 3 reads "Gain 3 shields".
            return "Gain " + NUMBER_EFFECT(available ? shields.ToString() : "??") + PLURAL(" shield", shields, available);
        }
        public override void Trigger(float effectPower)
        {
            Entity dusty = Entity.FindEntities(DustyFinder).First();
            // The loop bound is evaluated on each pass; a power of 2.4 sends two
            // DUSTY_GAINED_SHIELD messages, and 0 or below sends none.
            for (int i = 0; i < EvaluatePowerInt(effectPower); i++)
            {
                dusty.Messager.PostMessage<MSGS.DUSTY_GAINED_SHIELD>(msg => {});
            }
            TriggerTextQueue.TriggerText("+" + EvaluatePowerInt(effectPower) + " " + TmproIDRef.InlineString(TmproID.Shield));
        }
    }
}
