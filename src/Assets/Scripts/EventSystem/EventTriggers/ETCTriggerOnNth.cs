/*
 * Condition that fires every nth event. Trigger increments the shared counter before checking each
 * stack, and a stack passes when the counter is a multiple of n for its power.
 */
using System;

namespace EventTriggers
{
    public class ETCTriggerOnNth : EventTriggerConditionBase
    {
        /// <summary>
        /// Must never return zero for any power, because the modulo would then throw
        /// DivideByZeroException.
        /// </summary>
        public Func<float, int> n;
        public uint current;

        public ETCTriggerOnNth(Func<float, int> n) {
            this.n = n;
        }

        protected override bool CheckCondition(float effectPower)
        {
            // With n returning 3, the counter reaches 1, 2, 3 over three events, so only the third
            // and then the sixth pass; stacks whose powers give different n share the one counter.
            if (current % n(effectPower) == 0)
            {
                return true;
            }
            return false;
        }
        public override string GetDescription(float effectPower, bool available) {
            int thisn = n(effectPower);
            return "for every " + EventEffectBase.NUMBER_EFFECT(available ? thisn.ToString() : "??");
        }
        protected override void UpdateCondition() {
            current++;
        }
    }
}
