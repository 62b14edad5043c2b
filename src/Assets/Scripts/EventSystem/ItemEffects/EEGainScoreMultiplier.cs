/*
 * Item effect that grows Dusty's score multiplier by a fraction of itself and posts the new value
 * so listeners can update.
 */
using System;
using IXVELIX;
using IXVELIX.Messages;

namespace ItemEffects
{
    public class EEGainScoreMultiplier : EventEffectBase
    {
        public EEGainScoreMultiplier(Func<float, float> evaluatePower) : base(evaluatePower) {}
        public override string GetDescription(float effectPower, bool available) {
            // A power of 0.1 reads "Increase score multiplier by 10%", a relative increase.
            return "Increase score multiplier by " + NUMBER_EFFECT(available ? (EvaluatePower(effectPower) * 100).ToString("0") : "??") + "%";
        }
        public override void Trigger(float effectPower)
        {
            DustyDo(e => {
                DustyScoreMultiplierComponent dmCom = e.GetComponent<DustyScoreMultiplierComponent>();
                // Shown before the multiply: with multiplier 2 and power 0.1 the text says "+20%
                // score" and the multiplier becomes 2.2, so the text gives the absolute gain in
                // percentage points.
                TriggerTextQueue.TriggerText("+" + (dmCom.scoreMultiplier * EvaluatePower(effectPower) * 100f).ToString("0") + "% score");
                dmCom.scoreMultiplier *= 1f + EvaluatePower(effectPower);
                MSGer.Post<MSGS.SCORE_MULTIPLIER_UPDATED>((MSGS.SCORE_MULTIPLIER_UPDATED msg) => {
                    msg.newMultiplier = dmCom.scoreMultiplier;
                });
            });
        }
    }
}
