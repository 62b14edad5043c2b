/*
 * Raises its event once for each jump input message.
 */
using MSGS;
using IXVELIX;
using IXVELIX.Messages;

namespace EventTriggers
{
    public class ETJump : EventTriggerBase
    {
        public override string GetDescription() {
            return "jump";
        }

        public ETJump() {
            MSGer.AddListener<INPUT_JUMPED>(msg => {
                RaiseEvent();
            });
        }
    }
}
