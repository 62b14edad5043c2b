/*
 * Marks whether a living entity is dead; it starts as alive.
 */
using UnityEngine;

public class LivingEnityComponent : IComponent
{
	public bool isDead = false;
}
