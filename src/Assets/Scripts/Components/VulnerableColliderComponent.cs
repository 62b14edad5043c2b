/*
 * Holds the CollisionHook array that the constructor sets.
 */
using UnityEngine;

public class VulnerableColliderComponent : IComponent
{
	public VulnerableColliderComponent(CollisionHook[] hook)
	{
		Hook = hook;
	}

	public CollisionHook[] Hook { get; set; }
}
