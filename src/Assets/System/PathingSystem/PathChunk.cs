/*
 * Stores a chunk's internal paths and one spawn list per type, and exposes filtered and merged
 * views of them. In the editor, it draws icons for the placed spawns while the object is selected.
 * Each view property builds a fresh list on every read, so adding to or removing from a returned
 * list leaves the chunk's own fields unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vectrosity;

public class PathChunk : MonoBehaviour
{
    public PocketChunkData pocketChunkData;
    public List<InternalChunkPath> pathLines = new List<InternalChunkPath>();
    public List<PatrollerSpawnData> patrollerSpawnData = new List<PatrollerSpawnData>();
    public List<ChaserSpawnData> chaserSpawnData = new List<ChaserSpawnData>();
    public List<SwingerSpawnData> swingerSpawnData = new List<SwingerSpawnData>();
    public List<CloudSpawnData> cloudSpawnData = new List<CloudSpawnData>();
    public List<PowerSpawnData> powerSpawnData = new List<PowerSpawnData>();
    public List<ShieldSpawnData> shieldSpawnData = new List<ShieldSpawnData>();

    public List<InternalChunkPath> StartPaths
    {
        // A path flagged as both start and end appears in both StartPaths and EndPaths.
        get { return pathLines.Where(p => p.isStartPath).ToList(); }
    }
    public List<InternalChunkPath> EndPaths
    {
        get { return pathLines.Where(p => p.isEndPath).ToList(); }
    }
    public List<ChunkEnemy> ChunkEnemies
    {
        get
        {
            // The order is patrollers, then chasers, then swingers; Cast succeeds because each of
            // these types derives from ChunkEnemy.
            return patrollerSpawnData.Cast<ChunkEnemy>()
                .Concat(chaserSpawnData.Cast<ChunkEnemy>())
                .Concat(swingerSpawnData.Cast<ChunkEnemy>())
                .ToList();
        }
    }

    public List<ChunkPickup> ChunkPickups
    {
        get
        {
            return cloudSpawnData.Cast<ChunkPickup>()
                .Concat(powerSpawnData.Cast<ChunkPickup>())
                .Concat(shieldSpawnData.Cast<ChunkPickup>())
                .ToList();
        }
    }

    void OnDrawGizmosSelected()
    {
        if (!Application.isPlaying)
        {
            for (int i = 0; i < cloudSpawnData.Count; i++)
            {
                string icon;
                // x1 maps to freemium, x5 to freemium_5, and any other value (x10) to freemium_10.
                if (cloudSpawnData[i].coinValue == CloudSpawnData.CoinValue.x1)
                    icon = "freemium";
                else if (cloudSpawnData[i].coinValue == CloudSpawnData.CoinValue.x5)
                    icon = "freemium_5";
                else
                    icon = "freemium_10";

                Gizmos.DrawIcon(cloudSpawnData[i].position, icon);

            }

            for (int i = 0; i < shieldSpawnData.Count; i++)
            {
                Gizmos.DrawIcon(shieldSpawnData[i].position, "shield");
            }

            for (int i = 0; i < chaserSpawnData.Count; i++)
            {
                // line must be a valid index into pathLines; the icon sits at distance along that
                // path's lines.
                var line = pathLines[chaserSpawnData[i].line].Lines;

                var position = line.GetPoint3DWorld(chaserSpawnData[i].distance);

                Gizmos.DrawIcon(position, "chaser");
            }

            for (int i = 0; i < patrollerSpawnData.Count; i++)
            {
                // Only the From end is marked.
                Gizmos.DrawIcon(patrollerSpawnData[i].From, "patroller");
            }

            for(int i = 0; i < swingerSpawnData.Count; i++)
            {
                // The icon sits one radius to the left of the pivot when clockwise and to the
                // right otherwise; for example, position (0,0,0) with radius 3 and clockwise gives
                // (-3,0,0).
                Gizmos.DrawIcon(swingerSpawnData[i].position + (swingerSpawnData[i].rotateClockwise ? Vector3.left : Vector3.right) * swingerSpawnData[i].radius, "swinger");
            }
        }
    }
}
