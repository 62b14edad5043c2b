/*
 * Item effect that raises Dusty's maximum shield charges by the rounded power and shows the gain
 * as floating text.
 */
using System;
using IXVELIX;

namespace ItemEffects
{
    public class EEGainMaxShield : EventEffectBase
    {
        public EEGainMaxShield(Func<float, float> evaluatePower) : base(evaluatePower) {}
        public override string GetDescription(float effectPower, bool available) {
            int amount = EvaluatePowerInt(effectPower);
            return "Increase max shields by " + NUMBER_EFFECT(available ? amount.ToString() : "??");
        }
        public override void Trigger(float effectPower)
        {
            DustyDo(e =>
            {
                // Rounded with banker's rounding through EvaluatePowerInt, so 1.5 adds 2 and 2.5
                // adds 2.
                e.GetComponent<ShieldComponent>().MaxCharges += EvaluatePowerInt(effectPower);
            });
            TriggerTextQueue.TriggerText("+" + EvaluatePowerInt(effectPower) + " max " + TmproIDRef.InlineString(TmproID.Shield));
        }
    }
}
