/*
 * While the behaviour is started, each PATH_CHUNK_CREATED creates a swinger for every entry in the
 * chunk's swinger spawn data. Each is placed at the chunk position plus its offset, with its
 * stored radius, direction and speed. No mirroring is applied here.
 */
using IXVELIX;
using IXVELIX.Messages;
using IXVELIX.ObjectPooling;
using UnityEngine;

public class SwingerSpawnBehaviour : EntityBehaviour {
    protected override bool UseUpdate() {
        return false;
    }

    protected override void OnStarted() {
        AttachedEntity.Messager.AddListener<MSGS.PATH_CHUNK_CREATED>(SpawnSwinger);
    }

    protected override void OnStopped() {
        AttachedEntity.Messager.RemoveListener<MSGS.PATH_CHUNK_CREATED>(SpawnSwinger);
    }

    void SpawnSwinger(MSGS.PATH_CHUNK_CREATED msg) {
        foreach(var swinger in msg.pathChunk.swingerSpawnData) {
            EntityFactory.Enemies.Swinger.Create(msg.pathChunk.transform.position + swinger.position, swinger.radius, swinger.rotateClockwise, swinger.speed);
        }
    }
}
