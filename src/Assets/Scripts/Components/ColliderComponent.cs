/*
 * Pairs a Collider2D with its CollisionHook, and the constructor sets both of them.
 */
using UnityEngine;

public class ColliderComponent : IComponent
{
	public ColliderComponent(CollisionHook hook, Collider2D collider)
	{
		Hook = hook;
		Collider = collider;
	}

	public Collider2D Collider { get; set; }

	public CollisionHook Hook { get; set; }
}
