/*
 * Links a trigger to item effects: a trigger calls Trigger, which first updates the condition's
 * own state and then, for each stacked item effect whose power passes CheckCondition, invokes the
 * callback with that power.
 */
using UnityEngine;
using IXVELIX;
using System;
using System.Collections.Generic;

public abstract class EventTriggerConditionBase {

	/// <summary>
	/// Receives the passing stack's effect power; it must be set before the first Trigger that
	/// passes a check, or the call throws NullReferenceException.
	/// </summary>
	public Action<float> callback;

	public List<ItemEffectInfo> effectStacks = new List<ItemEffectInfo> ();

	public void Trigger()
    {
		// Runs once per event, not once per stack, so every stack sees the same updated state.
		UpdateCondition ();

        // With no stacks the event only updates the condition's state.
        for (int i = 0; i < effectStacks.Count; i++)
        {
            if (CheckCondition(effectStacks[i].EffectPower))
            {
                callback(effectStacks[i].EffectPower);
            }
        }
	}

    protected abstract bool CheckCondition(float effectPower);

	public abstract string GetDescription (float effectPower, bool available);

	protected abstract void UpdateCondition ();
}
