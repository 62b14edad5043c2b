/*
 * Raises its event once per coin gained, from the currency delta message.
 */
using MSGS;
using IXVELIX;
using IXVELIX.Messages;

namespace EventTriggers
{
    public class ETCoinPickup : EventTriggerBase
    {
        public override string GetDescription() {
            return "coin gained";
        }

        public ETCoinPickup() {
            MSGer.AddListener<PLAYER_FREE_CURRENCY_DELTA>(coins => {
                // A delta of zero or below raises nothing; a delta of 3 raises three times.
                for (int i = 0; i < coins.deltaFree; i++) {
                    RaiseEvent();
                }
            });
    	}
    }
}
