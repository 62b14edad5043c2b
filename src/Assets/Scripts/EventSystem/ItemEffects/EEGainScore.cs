/*
 * Item effect that posts a score gain, scaled by Dusty's current score multiplier, and shows the
 * amount as floating text.
 */
using System;
using IXVELIX;
using IXVELIX.Messages;

namespace ItemEffects
{
    public class EEGainScore : EventEffectBase
    {
        public EEGainScore(Func<float, float> evaluatePower) : base(evaluatePower) {}
        public override string GetDescription(float effectPower, bool available) {
            // The description uses the rounded power without the multiplier, so it can differ from
            // the score actually gained.
            return "Gain "+ NUMBER_EFFECT(available ? EvaluatePowerInt(effectPower).ToString() : "??") + " score";
        }
        public override void Trigger(float effectPower)
        {
            DustyDo(e => {
                MSGer.Post<MSGS.PLAYER_SCORE_DELTA>((MSGS.PLAYER_SCORE_DELTA msg) => {
                    // Example: multiplier 1.5 and power 100 give a delta of 150 and the text "+150
                    // score"; the text is queued while the message is being filled in.
                    msg.deltaScore = e.GetComponent<DustyScoreMultiplierComponent>().scoreMultiplier * EvaluatePower(effectPower);
                    msg.scoreReason = MSGS.PLAYER_SCORE_DELTA.ScoreReasons.ITEM_EFFECT;
                    TriggerTextQueue.TriggerText("+" + msg.deltaScore.ToString("0") + " score");
                });
            });
        }
    }
}
