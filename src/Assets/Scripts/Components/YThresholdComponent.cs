/*
 * Holds a single Y threshold value.
 */
using UnityEngine;

public class YThresholdComponent : IComponent
{
	public float yThreshold;	
}
