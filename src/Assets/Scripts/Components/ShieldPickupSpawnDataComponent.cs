/*
 * Holds shield spawn counts, the maximum, the starting probability and its increase step.
 */
using UnityEngine;

public class ShieldPickupSpawnDataComponent : IComponent
{
	public int shieldsSpawned;
	public int maxShieldSpawns;
	public float shieldSpawnProbability = 1.0f;
	public float probabilityIncrease = 0.15f;
}
