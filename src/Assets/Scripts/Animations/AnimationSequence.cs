/*
 * Holds an Animator and a serializable pairing of a state name with animatable instances; Awake
 * does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimationSequence : MonoBehaviour
{
	public Animator animator;

	[Serializable]
	public class AnimationStateReference
	{
		public string              associatedState;
		public List<IAnimatable>   animatableInstances = new List<IAnimatable>();
	}

    public void Awake()
    {
		
    }
}
