/*
 * Holds one path chunk's endpoints, mirror flag, id and instance.
 */
using UnityEngine;

public class ChunkDataComponent : IComponent
{
    public bool Mirrored;
    public Vector3 endPoint;
	public Vector3 startPoint;
    public string pathChunkId;
    public PathChunk chunkInstance;
}
