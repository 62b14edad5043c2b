/*
 * Wraps an AnimationCurveStateMachine in a component. The MonoAnimation instances listed here
 * receive its ValueUpdated values as their time, and enabling and disabling the component start
 * and stop the machine. The other methods pass indexes straight to the state machine.
 */
using System.Collections.Generic;
using UnityEngine;
using IXVELIX.Coroutines;

[System.Serializable]
public class MonoAnimationCurveStateMachine : MonoBehaviour {

	public AnimationCurveStateMachine stateMachine;
	public bool isInitialized;

	public List<MonoAnimation> animatableInstances = new List<MonoAnimation>();

	public bool playOnEnable = true;

	public void OnEnable()
	{
		// Subscribes only once, so re-enabling adds no handler a second time. Instances added to
		// the list after that are never subscribed.
		if (!isInitialized)
		{
			for (int i = 0; i < animatableInstances.Count; i++)
			{
				stateMachine.ValueUpdated += animatableInstances[i].OnTimeUpdated;
			}
			isInitialized = true;
		}
		if(playOnEnable)
			Play();
	}
	public void OnDisable()
	{
		Stop();
	}
	public void EscapeToState(int to)
	{
		stateMachine.EscapeTo(to);
	}
	public void CheckConditionTrigger(int index)
	{
		stateMachine.CheckConditionalTrigger(index);
	}
	public void CheckAllConditionTriggers()
	{
		stateMachine.CheckConditionalTriggers();
	}
	public void EscapeTo(int escapeIndex)
	{
		stateMachine.EscapeUsingEscapeRoute(escapeIndex);
	}
	public void Play()
	{
		stateMachine.Start();
	}
	public void Stop()
	{
		stateMachine.Stop();
	}
	public void Play(int fromState)
	{
		stateMachine.Start(fromState);
	}
}
