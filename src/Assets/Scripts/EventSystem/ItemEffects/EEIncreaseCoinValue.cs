/*
 * Item effect that raises the base value of the coin multiplier through DustyDo and posts the
 * resulting coin value.
 */
using System;
using UnityEngine;
using IXVELIX;
using IXVELIX.Messages;

namespace ItemEffects
{
    public class EEIncreaseCoinValue : EventEffectBase
    {
        public EEIncreaseCoinValue(Func<float, float> evaluatePower) : base(evaluatePower) {}
        public override string GetDescription(float effectPower, bool available) {
            return "Increase value of coins by " + NUMBER_EFFECT(available ? EvaluatePower(effectPower).ToString("0.00"): "??");
        }
        public override void Trigger(float effectPower)
        {
            DustyDo((dusty) => {
                dusty.GetComponent<CurrencyComponent>().Multiplier.BaseValue += EvaluatePower(effectPower);
                MSGer.Post<MSGS.COIN_VALUE_UPDATED>((MSGS.COIN_VALUE_UPDATED msg) => {
                    // Reported value is base plus one: a base of 0.25 after the increase posts
                    // 1.25.
                    msg.newValue = (dusty.GetComponent<CurrencyComponent>().Multiplier.BaseValue) + 1f;
                });
            });
            // Shown once per trigger, outside DustyDo, with the evaluated power rather than the
            // resulting coin value.
            TriggerTextQueue.TriggerText("+" + EvaluatePower(effectPower).ToString("0.00") + CurrencyTypeHelper.GetCurrencyInfo(CurrencyType.Free).FormattedSpriteNumber + " value");
        }
    }
}
