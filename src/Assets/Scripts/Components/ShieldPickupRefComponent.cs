/*
 * Holds a ShieldPickupRefs reference for an entity.
 */
using UnityEngine;

public class ShieldPickupRefComponent : IComponent
{
	public ShieldPickupRefs shieldPickupRef;
}
