/*
 * Raises its event once per shield gained, counted from shield update messages.
 */
using IXVELIX;
using MSGS;

namespace EventTriggers
{
    public class ETShieldPickup : EventTriggerBase
    {
    	public override string GetDescription() {
            return "shield gained";
        }

        public ETShieldPickup() {
    		// Applies only to Dusty entities that exist when this trigger is built; every
    		// ENTITY_ATTACHED message one of them receives adds one more global shield listener.
    		Entity.AffectAll(DustyFinder, e => {
                e.Messager.AddListener<ENTITY_ATTACHED>(attached => {
                    IXVELIX.Messages.MSGer.AddListener<DUSTY_SHIELD_UPDATED>(shields => {
                        // Example: Available going from 1 to 3 raises twice; a loss or no change
                        // raises nothing.
                        int diff = shields.Available - shields.PreviousAvailable;
                        if (diff > 0) {
                            for (int i = 0; i < diff; i++) {
                                RaiseEvent();
                            }
                        }
                    });
                });
            });
    	}
    }
}
