/*
 * Pickup component that only holds a ScoreMultiplierRefs reference.
 */
using UnityEngine;

public class ScoreMultiplierPickupComponent : IComponent
{
	public ScoreMultiplierRefs refs;
}
