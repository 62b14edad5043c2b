/*
 * Raises a long jump event when a Dusty entity receives ENTITY_ATTACHED while its float began with
 * a jump and has lasted at least JumpRewardBehaviour.LONG_JUMP_TIME.
 */
using System.Linq;
using IXVELIX;
using MSGS;

namespace EventTriggers
{
    public class ETLongJump : EventTriggerBase
    {
        public override string GetDescription() {
            return "long jump";
        }

        public ETLongJump() {
            Entity.AffectAll(DustyFinder, e => {
                e.Messager.AddListener<ENTITY_ATTACHED>(msg => {
                    // Float state is read when the message arrives, not at subscription.
                    FloatComponent floatcomp = e.GetComponent<FloatComponent>();
                    // Must be floating extra long from a jump
                    if (floatcomp.floatBecauseJumped && floatcomp.currentFloatTime >= JumpRewardBehaviour.LONG_JUMP_TIME) {
                        RaiseEvent();
                    }
                });
            });
    	}
    }
}
