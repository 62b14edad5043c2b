/*
 * While the behaviour is started, each PATH_CHUNK_CREATED creates a patroller for every entry in
 * the chunk's patroller spawn data. Each one uses the chunk position, its From and To unchanged,
 * and the value 1f. No mirroring is applied here.
 */
using IXVELIX;
using IXVELIX.Messages;
using IXVELIX.ObjectPooling;
using System.Collections.Generic;
using UnityEngine;

public class PatrolSpawnBehaviour : EntityBehaviour {
    protected override bool UseUpdate() {
        return false;
    }

    protected override void OnStarted() {
        AttachedEntity.Messager.AddListener<MSGS.PATH_CHUNK_CREATED>(SpawnPatrollers);
    }

    protected override void OnStopped() {
        AttachedEntity.Messager.RemoveListener<MSGS.PATH_CHUNK_CREATED>(SpawnPatrollers);
    }

    void SpawnPatrollers(MSGS.PATH_CHUNK_CREATED msg) {
        List<PatrollerSpawnData> spawnData = msg.pathChunk.patrollerSpawnData;

        foreach (var patroller in spawnData) {
            EntityFactory.Enemies.Patrolling.Create(msg.pathChunk.transform.position, patroller.From, patroller.To, 1f);
        }
    }
}
