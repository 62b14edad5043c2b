/*
 * Timed item effect that adds invincibility time to Dusty when the timed base applies it; the
 * timed base tracks the duration, and nothing is undone at the end.
 */
using System;
using IXVELIX;

namespace ItemEffects
{
    public class EETimedInvincible : TimedEventEffectBase
    {
        public EETimedInvincible(Func<float, float> evaluatePower, Func<float, float> evaluateDuration) : base(evaluatePower, evaluateDuration) {}
        public override string GetDescription(float effectPower, bool available) {
            return "Become invincible for " + NUMBER_EFFECT(available ? EvaluateDuration(effectPower).ToString("0.0") : "??") + " s";
        }
        protected override void ApplyEffect(float effectPower)
        {
            DustyDo(e => {
                // The invincibility length comes from the duration function; the power function
                // passed to the base is not read here.
                e.Messager.PostMessage<MSGS.DUSTY_INVINCIBILITY_ADD_TIME>(msg => msg.time = EvaluateDuration(effectPower));
                TriggerTextQueue.TriggerText("Invincible " + EvaluateDuration(effectPower).ToString("0.0") + "s");
            });
        }

        protected override void UnapplyEffect(float effectPower) {}
    }
}
