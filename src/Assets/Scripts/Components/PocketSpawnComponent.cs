/*
 * Holds pocket spawn state: the last Y, the count spawned, and the spacing (200 by default).
 */
using UnityEngine;

public class PocketSpawnComponent : IComponent
{
	public float LastPocketY;
	public int pocketsSpawned = 0;
	public float DistanceBetweenPockets =200f;
}
