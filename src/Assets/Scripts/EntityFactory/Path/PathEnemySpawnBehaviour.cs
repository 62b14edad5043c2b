/*
 * Spends a difficulty-based point budget on the enemies of a newly created chunk. When
 * PATH_CHUNK_CREATED arrives, it takes the chunk's enemy list and the wallet from Difficulty, then
 * stops listening. Enemies with a cost multiplier of zero all spawn first, for free. After that,
 * random picks are bought until one costs more than the points left. SpawnEnemy turns each kind of
 * spawn data into world placement and mirrors it when the chunk is mirrored.
 */
using IXVELIX;
using IXVELIX.Messages;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PathEnemySpawnBehaviour : EntityBehaviour {
    public override List<Type> GetIncompatibleBehaviours() {
        return null;
    }


    protected override bool UseUpdate() {
        return false;
    }

    [FillComponent]
    ChunkDataComponent chunkData { get; set; }
    [FillComponent]
    PathPointBuyComponent points { get; set; }

    List<ChunkEnemy> enemyPool;
    float totalPoints;

    protected override void OnEntityAttached() {
        AttachedEntity.Messager.AddListener<MSGS.PATH_CHUNK_CREATED>(StartSpawning);
    }
    
    void StartSpawning(MSG unused) {
        enemyPool = chunkData.chunkInstance.ChunkEnemies;

        totalPoints = Difficulty.config.EnemyWalletSize.Evaluate(Difficulty.Ratio);

        // Removing the listener makes spawning happen once per entity.
        AttachedEntity.Messager.RemoveListener<MSGS.PATH_CHUNK_CREATED>(StartSpawning);
        SpawnEnemies();
    }

    protected void SpawnEnemies() {
        //spawn cost multiplier 0 enemies first since they are considered free enemies.
        for (int i = enemyPool.Count - 1; i >= 0; i--) {
            if (enemyPool[i].CostMultiplier == 0) {
                SpawnEnemy(enemyPool[i], chunkData.chunkInstance);
                enemyPool.Remove(enemyPool[i]);
            }
        }

        // Example: wallet 10. A pick costing 4×1 leaves 6, and a pick of 3×2 leaves 0. The next
        // pick of 2×1 exceeds 0 and ends the loop. The loop also ends at the first random pick it
        // cannot afford, even if cheaper enemies remain.
        while (enemyPool.Count > 0) {
            var enemy = enemyPool.Random();
            //if cost is too much, get out of the loop
            if (enemy.Cost * enemy.CostMultiplier > totalPoints) {
                break;
            }

            totalPoints -= enemy.CostMultiplier * enemy.Cost;
            enemyPool.Remove(enemy);
            SpawnEnemy(enemy, chunkData.chunkInstance);
        }
    }

    protected override void OnStarted() {
    }

    void SpawnEnemy(ChunkEnemy enemy, PathChunk pathChunk) {
        // The patroller's From and To are chunk-local and are passed with the chunk position.
        // Mirroring flips both ends.
        if(enemy is PatrollerSpawnData) {
            PatrollerSpawnData data = (PatrollerSpawnData)enemy;
            Vector3 from = data.From, to = data.To;

            //if mirrored we want to set the from and the to to the mirrored versions
            if (chunkData.Mirrored) {
                from = data.From.FlipX();
                to = data.To.FlipX();
            }
            EntityFactory.Enemies.Patrolling.Create(pathChunk.transform.position, from, to, 1);
        }
        else if (enemy is ChaserSpawnData) {
            ChaserSpawnData data = (ChaserSpawnData)enemy;
            // data.line indexes the chunk's internal paths and must be in range.
            InternalChunkPath InPath = pathChunk.pathLines[data.line];
            PathLine InLine = InPath.pathLine;

            // Distance counts from the start of the whole line. Example: line length 100 and this
            // chunk's path length 30 put the chunk's path start at 70. Offsets of 2 and 5 then
            // give 77. The y threshold is moved by the chunk's height.
            EntityFactory.Enemies.Chaser.CreateWaitUntilY(new PathPositionComponent { path = InLine, Distance = InLine.Length - InPath.internalChunkPathLength + (data.distanceOffset + data.distance) }, data.yThreshold.y + pathChunk.transform.position.y);
        }
        else if (enemy is SwingerSpawnData) {
            SwingerSpawnData data = (SwingerSpawnData)enemy;
            var position = data.position;

            //if mirrored we want to set the position to the mirrored version
            if (chunkData.Mirrored) {
                // Mirroring also flips the rotation direction, so the swing matches the flipped
                // layout.
                position = data.position.FlipX();
                //also flip rotational direction
                data.rotateClockwise = !data.rotateClockwise;
            }

            EntityFactory.Enemies.Swinger.Create(pathChunk.transform.position + position, data.radius, data.rotateClockwise, data.speed);
        }
    }
}
