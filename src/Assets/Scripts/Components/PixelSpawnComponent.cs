/*
 * Holds spawn chances and chunk-count delays. Field initializers run before the constructor copies
 * chunksSinceLastGemSpawn into chunksBeforeSpawn, so both start at 2.
 */
using UnityEngine;

public class PixelSpawnComponent : IComponent
{
	public int chunksBeforeSpawn = 2;
	//Spawn Chances
	public float spawnRateInChunk = 0.5f;
	public float spawnRateBetweenChunk = 0.7f;

	//Spawn Delay
	public int chunksSinceLastGemSpawn = 2;

	public PixelSpawnComponent()
	{
		chunksBeforeSpawn = chunksSinceLastGemSpawn;
		
	}
}
