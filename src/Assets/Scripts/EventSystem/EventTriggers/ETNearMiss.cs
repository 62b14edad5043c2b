/*
 * Raises a near miss event for each ENTITY_NEAR_MISS on a Dusty entity, subscribing only once that
 * entity has received ENTITY_ATTACHED.
 */
using IXVELIX;
using MSGS;

namespace EventTriggers
{
    public class ETNearMiss : EventTriggerBase
    {
        public override string GetDescription() {
            return "near miss";
        }

        public ETNearMiss() {
            Entity.AffectAll(DustyFinder, e => {
                e.Messager.AddListener<ENTITY_ATTACHED>(attached => {
                    // Each ENTITY_ATTACHED adds one more such listener.
                    e.Messager.AddListener<ENTITY_NEAR_MISS>(msg => {
                        RaiseEvent();
                    });
                });
            });
        }
    }
}
