/*
 * Holds an entity's current and previous movement direction.
 */
using UnityEngine;

public class MoveDirectionComponent : IComponent
{
	public MoveDirectionComponent(){}

	public Vector3 LastDirection { get; set;}
	public Vector3 CurrentDirection { get; set;}
}
