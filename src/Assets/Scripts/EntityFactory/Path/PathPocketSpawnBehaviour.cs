/*
 * Places the optional pocket of a newly created chunk. It reacts to the first PATH_CHUNK_CREATED
 * message only. If the chunk's pocket data is active, it mirrors the position and launch position
 * in X when the chunk is mirrored. It then creates a pocket relative to the chunk's world
 * position.
 */
using IXVELIX;
using IXVELIX.Messages;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PathPocketSpawnBehaviour : EntityBehaviour {
    public override List<Type> GetIncompatibleBehaviours() {
        return null;
    }

    protected override bool UseUpdate() {
        return false;
    }

    [FillComponent]
    ChunkDataComponent chunkData { get; set; }

    protected override void OnEntityAttached() {
        AttachedEntity.Messager.AddListener<MSGS.PATH_CHUNK_CREATED>(SpawnPocket);
    }
    
    void SpawnPocket(MSGS.PATH_CHUNK_CREATED msg) {
        AttachedEntity.Messager.RemoveListener<MSGS.PATH_CHUNK_CREATED>(SpawnPocket);

        if (msg.pathChunk.pocketChunkData.active) {
            var positon = msg.pathChunk.pocketChunkData.position;
            var launchPosition = msg.pathChunk.pocketChunkData.launchPosition;

            if (chunkData.Mirrored) {
                positon = positon.FlipX();
                launchPosition = launchPosition.FlipX();
            }

            // The pocket position is moved one unit back along -Vector3.forward. The launch
            // position is only offset by the chunk position.
            EntityFactory.GameWorld.Pocket.Create(msg.pathChunk.transform.position +
                positon - Vector3.forward,
                msg.pathChunk.transform.position + launchPosition
                );
        }
    }
}
