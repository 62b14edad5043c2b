/*
 * Condition that passes for every event, so each stack's callback fires each time.
 */
namespace EventTriggers
{
    public class ETCTriggerAlways : EventTriggerConditionBase
    {
        protected override bool CheckCondition(float effectPower)
        {
            return true;
        }
        public override string GetDescription(float effectPower, bool available) {
            return "for every";
        }
        protected override void UpdateCondition() {}
    }
}
