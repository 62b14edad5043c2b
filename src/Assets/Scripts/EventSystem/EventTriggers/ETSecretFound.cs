/*
 * Raises a secret found event for each SECRET_PATH_FOUND on a Dusty entity, subscribing only once
 * that entity has received ENTITY_ATTACHED.
 */
using IXVELIX;
using MSGS;

namespace EventTriggers
{
    public class ETSecretFound : EventTriggerBase
    {
        public override string GetDescription() {
            return "secret found";
        }

        public ETSecretFound() {
            Entity.AffectAll(DustyFinder, e => {
                e.Messager.AddListener<ENTITY_ATTACHED>(attached => {
                    // Each ENTITY_ATTACHED adds one more such listener.
                    e.Messager.AddListener<SECRET_PATH_FOUND>(msg => {
                        RaiseEvent();
                    });
                });
            });
        }
    }
}
