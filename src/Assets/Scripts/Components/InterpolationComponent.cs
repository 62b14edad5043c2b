/*
 * Turns elapsed time over duration into a progress value clamped to 0–1, passes it through method
 * to get current, and calls OnEnd at 1.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class InterpolationComponent : IComponent
{
	public float duration = 1f;
	public ValueEvent<float> progress =new ValueEvent<float> ();

	public float CurrentDuration { 
		get { return currentDuration; }
		set {
			currentDuration = value;
			// For example, duration 2 and currentDuration 0.5 give 0.25; anything past duration
			// clamps to 1.
			Progress = Mathf.Clamp (currentDuration / duration, 0f, 1f);
		} 
	}

	public float Progress {
		get { return progress.Value; }
		set {
			// Setting the same value again does nothing, so OnEnd fires once each time progress
			// reaches 1; method must be set before the first change.
			if (value != progress.Value) {
				progress.Value = value;
				current = method (progress.Value);

				if (Progress == 1f) {
					OnEnd ();
				}
			}
		}
	}

	public float current;

	private float currentDuration;
	
	public System.Func<float,float> method;

	public System.Action OnInterrupt=(() => {});

	public System.Action OnEnd=(() => {});

}
