/*
 * Bridges Animator states to MonoAnimation components. On entering a state it looks up the group
 * stored under its id in the Animator's MonoAnimationStateMachineReference. It then feeds that
 * group the state's normalized time on every update and signals exit when the state ends. The
 * group list is held in the monoAnimations field from enter until exit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Director;


public class StateMachineBehaviourMonoReference : StateMachineBehaviour
{
	public int id = 0;
	List<MonoAnimation> monoAnimations = new List<MonoAnimation>();
	public bool debug = false;
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller)
	{
		if (debug)
		{
			Debug.Log("OnStateEnter ID: " + id);
		}

		MonoAnimationStateMachineReference reference = animator.gameObject.GetComponent<MonoAnimationStateMachineReference>();
		if (reference != null)
		{
			Dictionary<int, List<MonoAnimation>> groups = reference.monoGroups;
			// On a miss, TryGetValue sets monoAnimations to null, so later updates and the exit
			// skip their loops.
			if (groups.TryGetValue(id, out monoAnimations))
			{
				if (monoAnimations != null)
				{
					for (int i = 0; i < monoAnimations.Count; i++)
					{
						monoAnimations[i].OnStateEnter();
					}
				}
			}
			else
			{
				if (debug)
					Debug.LogError("Couldn't find animation with ID " + id, animator.gameObject);
			}
		}
		else
		{
			if (debug)
				Debug.LogWarning("Could not find "+typeof(MonoAnimationStateMachineReference).Name+", on gameobject "+ animator.gameObject.name, animator.gameObject);
		}
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller)
	{
		if (monoAnimations != null)
		{
			for (int i = 0; i < monoAnimations.Count; i++)
			{
				// normalizedTime keeps rising past 1 on looping states, e.g. 1.25 a quarter of the
				// way into the second loop.
				monoAnimations[i].OnTimeUpdated(stateInfo.normalizedTime); 
			}
		}
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller)
	{
		if (monoAnimations != null)
		{
			for (int i = 0; i < monoAnimations.Count; i++)
			{
				monoAnimations[i].OnStateExit();
			}
		}
		monoAnimations = null;
	}
}
