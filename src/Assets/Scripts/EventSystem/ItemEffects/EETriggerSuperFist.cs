/*
 * Item effect that tells Dusty to enable its super fist; the power does not change the result.
 */
using System;
using IXVELIX;

namespace ItemEffects
{
    public class EETriggerSuperFist : EventEffectBase
    {
        public EETriggerSuperFist(Func<float, float> evaluatePower) : base(evaluatePower) {}
        public override string GetDescription(float effectPower, bool available) {
            // Orange, the same colour TRIGGER_EFFECT uses, without the helper.
            return "Triggers " + (available ? "Super Fist" : "??").Color(new UnityEngine.Color(1f, 0.5f, 0f));
        }
        public override void Trigger(float effectPower)
        {
            DustyDo(e => {
                e.Messager.PostMessage<MSGS.DUSTY_ENABLE_SUPER_FIST>(msg => {});
            });
        }
    }
}
