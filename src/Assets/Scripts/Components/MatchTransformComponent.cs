/*
 * Holds the two Transforms used when matching one to the other.
 */
using UnityEngine;

public class MatchTransformComponent : IComponent {

	public Transform targetTransform;
	public Transform toTargetTransform;
}
