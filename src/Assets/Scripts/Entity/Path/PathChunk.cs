/*
 * Builds one path-chunk entity from a start point and a start line, and turns the caller's pocket
 * count into enemy and reward budgets. It then attaches behaviours that spawn pockets, enemies,
 * clouds, shield pickups and further chunks, and that despawn the chunk.
 */
using UnityEngine;
using EntityBehaviours;
using DataComponents;

namespace EntityFactory.Path
{
    public static class PathChunk
    {
        /// <summary>
        /// Shared by all calls and post-incremented, so chunk names get distinct suffixes starting
        /// at 0.
        /// </summary>
        static int paths;

        public static Entity Create(string pathChunkId, Vector3 startPosition, PathLine startPathLine, PocketSpawnComponent pocketSpawnComponent, PathDataComponent pathDataComponent, ShieldPickupSpawnDataComponent shieldComponent, bool mirror)
        {
            Entity entity = new Entity("PathChunk " + paths++);

            entity.AddComponents(
                new ChunkDataComponent() { startPoint = startPosition, pathChunkId = pathChunkId, Mirrored = mirror },
                new PathLinesComponent() { startLine = startPathLine },
                new PathPointBuyComponent() { EnemyPoints = pocketSpawnComponent.pocketsSpawned + 2, RewardPoints = pocketSpawnComponent.pocketsSpawned},
                pocketSpawnComponent,
                pathDataComponent,
                shieldComponent);

            entity.AddBehaviours(
                new PathPocketSpawnBehaviour() { StartOnAdd = true },
                new PathEnemySpawnBehaviour() { StartOnAdd = true },
                new PixelCloudSpawnBehaviour() { StartOnAdd = true },
                new ShieldPickupSpawnBehaviour() { StartOnAdd = true },
                new RemoveOnRestartBehaviour(),
                new PathChunkSpawnBehaviour() { StartOnAdd = true },
                new PathChunkDespawnBehaviour() { StartOnAdd = true });

            entity.Activate();
            return entity;
        }
    }
}
