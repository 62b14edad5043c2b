/*
 * Lets a caller run a callback once an Animator has played a named state. A coroutine waits until
 * layer 0 enters that state, then until it has left it and no transition is under way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IXVELIX.Coroutines;

namespace IXVELIX.AnimatorExtension
{
	public static class AnimatorExtension
	{
		public static void RegisterAnimationCallback(this Animator animator, string animationName, System.Action callback)
		{
			CoroutineHandler.StartCoroutine(WaitForAnimation(animator, animationName, callback));
		}

		static IEnumerator WaitForAnimation(Animator animator, string animationName, System.Action callback)
		{
			while (animator.GetCurrentAnimatorStateInfo(0).IsName(animationName) == false)
				yield return null;

			while (animator.GetCurrentAnimatorStateInfo(0).IsName(animationName) == true || animator.IsInTransition(0))
				yield return null;

			callback();
		}
	}
}
