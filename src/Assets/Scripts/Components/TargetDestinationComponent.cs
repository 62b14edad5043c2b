/*
 * Holds a destination position.
 */
using UnityEngine;

public class TargetDestinationComponent : IComponent
{

	public Vector3 position;
}
