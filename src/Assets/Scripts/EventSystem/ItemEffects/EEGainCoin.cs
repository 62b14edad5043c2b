/*
 * Item effect granting free currency through DustyDo, scaled by the entity's currency multiplier,
 * then showing the gain as text.
 */
using System;
using UnityEngine;
using IXVELIX;
using IXVELIX.Messages;

namespace ItemEffects
{
    public class EEGainCoin : EventEffectBase
    {
        public EEGainCoin(Func<float, float> evaluatePower) : base(evaluatePower) {}
        public override string GetDescription(float effectPower, bool available) {
            float amount = EvaluatePower(effectPower);
            // Plural form is used unless the amount is exactly 1; unavailable effects show ??
            // instead.
            return "Gain " + NUMBER_EFFECT(available ? amount.ToString("0.0") : "??") + PLURAL(" coin", amount == 1 ? 1 : 2, available);
        }
        public override void Trigger(float effectPower)
        {
            DustyDo((dusty) => {
                // Example: multiplier 0.5 and power 4 give (0.5 + 1) * 4 = 6 coins, so a zero
                // multiplier still pays the power.
                float coins = ((dusty.GetComponent<CurrencyComponent>().Multiplier.CurrentValue + 1) * EvaluatePower(effectPower));
                MSGer.Post<MSGS.PLAYER_FREE_CURRENCY_DELTA>((MSGS.PLAYER_FREE_CURRENCY_DELTA msg) => {
                    msg.deltaFree = coins;
                });
                // Rounding is for display only; the posted delta keeps fractions.
                TriggerTextQueue.TriggerText("+" + Mathf.RoundToInt(coins) + CurrencyTypeHelper.GetCurrencyInfo(CurrencyType.Free).FormattedSpriteNumber);
            });
        }
    }
}
