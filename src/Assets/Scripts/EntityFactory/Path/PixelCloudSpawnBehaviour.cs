/*
 * Spawns a pixel cloud for every cloud spawn entry of a newly created chunk. It uses a one-shot
 * listener, so only the first PATH_CHUNK_CREATED counts. Each position is flipped in X for
 * mirrored chunks and added to the chunk's world position. Each cloud keeps its coin value.
 */
using IXVELIX;
using IXVELIX.Messages;
using System.Collections.Generic;
using UnityEngine;

public class PixelCloudSpawnBehaviour : EntityBehaviour {
    protected override bool UseUpdate() {
        return false;
    }

    [FillComponent]
    ChunkDataComponent chunkData { get; set; }

    protected override void OnEntityAttached() {
        AttachedEntity.Messager.AddListenerOneShot<MSGS.PATH_CHUNK_CREATED>(SpawnCloud);
    }

    /// <summary>
    /// For now just spawn a pixel cloud.
    /// </summary>
    /// <param name="msg"></param>
    void SpawnCloud(MSGS.PATH_CHUNK_CREATED msg) {

        //prepare to spawn a new group of pixel clouds
        float walletSize = Difficulty.config.RewardWalletSize.Evaluate(Difficulty.Ratio);

        // Copies the chunk's list into a new one, so the removals below leave the chunk's own
        // cloudSpawnData untouched.
        List<CloudSpawnData> cloudSpawnDataLeft = new List<CloudSpawnData>(msg.pathChunk.cloudSpawnData);

        //clouds remaining
        for (int i = cloudSpawnDataLeft.Count - 1; i >= 0; i--) {
            var position = cloudSpawnDataLeft[i].position;
            if (chunkData.Mirrored) {
                position = cloudSpawnDataLeft[i].position.FlipX();
            }

            EntityFactory.GameWorld.Pickup.PixelCloud.Create(msg.pathChunk.transform.position +
                position, cloudSpawnDataLeft[i].coinValue);
            // Removes from the copy while walking backwards, so the index stays valid.
            cloudSpawnDataLeft.Remove(cloudSpawnDataLeft[i]);
        }
    }
}
