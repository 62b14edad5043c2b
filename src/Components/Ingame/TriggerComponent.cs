/*
 * Gate for a one-shot or repeatable action stored in triggerMethod.
 */
using System;

public class TriggerComponent : IComponent
{
	public bool canTriggerMultipleTimes = false;
	public bool isTriggered = false;
	
	public System.Action triggerMethod=(() => {});

	public bool CanTrigger()
	{
		return !isTriggered || canTriggerMultipleTimes;
	}
}
