/*
 * Item effect that adds the evaluated power, in seconds, to Dusty's super speed effect time; it
 * shows no floating text.
 */
using System;
using IXVELIX;

namespace ItemEffects
{
    public class EEIncreaseSuperSpeedDuration : EventEffectBase
    {
        public EEIncreaseSuperSpeedDuration(Func<float, float> evaluatePower) : base(evaluatePower) {}
        public override string GetDescription(float effectPower, bool available) {
            return "Increases duration of " + TRIGGER_EFFECT(available ? "Super Speed" : "??") + " by " + NUMBER_EFFECT(available ? EvaluatePower(effectPower).ToString("0.0") : "??") + "s";
        }
        public override void Trigger(float effectPower)
        {
            DustyDo(e => {
                e.GetComponent<DustySuperSpeedComponent>().EffectTime += EvaluatePower(effectPower);
            });
        }
    }
}
