/*
 * Defines serializable spawn records for chunk enemies and pickups, plus a pocket record with an
 * active flag and two positions. Each spawn type reports a fixed base Cost through an abstract
 * property and also carries a separate CostMultiplier field. PathChunk keeps one list per concrete
 * type and merges them into ChunkEnemy and ChunkPickup lists.
 */
using System;
using UnityEngine;

[Serializable]
public class PocketChunkData
{
    public bool active = false;
    public Vector3 position;
    public Vector3 launchPosition;
}

[Serializable]
public abstract class ChunkEnemy
{
    public float CostMultiplier = 1;

    /// <summary>
    /// Base costs by type: patroller 2, swinger 2, chaser 1; each pickup type returns 1.
    /// </summary>
    public abstract float Cost { get; }
}

public abstract class ChunkPickup
{
	public float CostMultiplier = 1;

    public abstract float Cost { get; }
}

[Serializable]
public class PatrollerSpawnData:ChunkEnemy
{
    public Vector3 From;
    public Vector3 To;
    
    public override float Cost
    {
        get
        {
            return 2;
        }
    }
}

[Serializable]
public class ChaserSpawnData : ChunkEnemy
{
    /// <summary>
    /// line indexes the owning chunk's pathLines, and distance is the point along that path's lines
    /// where the editor icon is drawn.
    /// </summary>
    public int line;
    public float distance;
    public float distanceOffset;
    public Vector3 yThreshold;
    
    public override float Cost
    {
        get
        {
            return 1;
        }
    }
}

[Serializable]
public class SwingerSpawnData : ChunkEnemy
{
    public Vector3 position;
    public float radius;
    public bool rotateClockwise;
    public float speed;

    public override float Cost
    {
        get
        {
            return 2;
        }
    }
}

[Serializable]
public class CloudSpawnData : ChunkPickup
{
    public enum CoinValue { x1, x5, x10}

    public Vector3 position;
    public CoinValue coinValue = CoinValue.x1;

    public override float Cost
    {
        get
        {
            return 1;
        }
    }
}

[Serializable]
public class PowerSpawnData : ChunkPickup
{
    public Vector3 position;

    public override float Cost
    {
        get
        {
            return 1;
        }
    }
}

[Serializable]
public class ShieldSpawnData : ChunkPickup
{
    public Vector3 position; 

    public override float Cost
    {
        get
        {
            return 1;
        }
    }
}
