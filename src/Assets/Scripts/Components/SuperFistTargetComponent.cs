/*
 * Holds the target Transform for the super fist.
 */
using UnityEngine;

public class SuperFistTargetComponent : IComponent
{
	public Transform target;
}
