/*
 * Raises this trigger's event once each time a DUSTY_POW message arrives on MSGer.
 */
using IXVELIX.Messages;
using MSGS;

namespace EventTriggers
{
	public class ETPow : EventTriggerBase
	{
		public ETPow ()
		{
			MSGer.AddListener<DUSTY_POW>((DUSTY_POW msg) => 
			{
				RaiseEvent();
			});
		}

		public override string GetDescription ()
		{
			return "POW!";
		}
	}
}
