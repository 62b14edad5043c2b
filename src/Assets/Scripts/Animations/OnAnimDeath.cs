using System;
using UnityEngine;

// Sits on an enemy's death state: when that state ends, its enemy may be destroyed.
public class OnAnimDeath : StateMachineBehaviour
{
	public event Action OnDeathCalback;

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (OnDeathCalback != null)
			OnDeathCalback();
	}
}
