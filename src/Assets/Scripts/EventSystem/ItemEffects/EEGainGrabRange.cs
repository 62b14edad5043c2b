/*
 * Item effect that widens Dusty's pickup radius by the evaluated power and shows the gain as
 * floating text.
 */
using System;
using IXVELIX;

namespace ItemEffects
{
    public class EEGainGrabRange : EventEffectBase
    {
        public EEGainGrabRange(Func<float, float> evaluatePower) : base(evaluatePower) {}
        public override string GetDescription(float effectPower, bool available) {
            // Example: a power evaluating to 1.5 reads "Increases pickup range by 1.5"; the
            // magnitude is hidden as "??" when unavailable.
            return "Increases pickup range by " + NUMBER_EFFECT(available ? EvaluatePower(effectPower).ToString("0.0") : "??");
        }
        public override void Trigger(float effectPower)
        {
            DustyDo(e => {
                WithinRangeComponent wrc = e.GetComponent<WithinRangeComponent>();
                wrc.Radius += EvaluatePower(effectPower);
            });
            // The function is evaluated again here, so it must return the same value as in the
            // radius change above for the text to match.
            TriggerTextQueue.TriggerText("+" + EvaluatePower(effectPower).ToString("0.0") + TmproIDRef.InlineString(TmproID.Magnet) + " range");
        }
    }
}
