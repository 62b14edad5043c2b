/*
 * Picks one random shield spawn point on a newly created chunk and decides what, if anything,
 * appears there. It uses only the first PATH_CHUNK_CREATED message. A draw below the difficulty's
 * shield rate spawns a shield. Otherwise it raises shieldData.shieldSpawnProbability and tries a
 * chain of rarer pickups at the same point. Chunks without shield spawn points get nothing.
 */
using IXVELIX;
using IXVELIX.Messages;
using IXVELIX.ObjectPooling;
using System;
using UnityEngine;

public class ShieldPickupSpawnBehaviour : EntityBehaviour {
    protected override bool UseUpdate() {
        return false;
    }

    [FillComponent]
    ChunkDataComponent chunkData { get; set; }
    [FillComponent]
    PocketSpawnComponent pocketData { get; set; }
    [FillComponent]
    PathDataComponent pathData { get; set; }
    [FillComponent]
    ShieldPickupSpawnDataComponent shieldData { get; set; }

    /// <summary>
    /// Per-draw chances for the pickup chain used when no shield spawns.
    /// </summary>
    const float SCORE_MULTIPLIER_CHANCE = 0.05f;
    const float SUPER_FIST_CHANCE = 0.05f;
    const float SUPER_SPEED_CHANCE = 0.05f;
    const float GEM_CHANCE = 0.03f;

    protected override void OnEntityAttached() {
        AttachedEntity.Messager.AddListener<MSGS.PATH_CHUNK_CREATED>(SpawnShieldPickup);
    }

    void SpawnShieldPickup(MSGS.PATH_CHUNK_CREATED msg) {
        AttachedEntity.Messager.RemoveListener<MSGS.PATH_CHUNK_CREATED>(SpawnShieldPickup);
        if(msg.pathChunk.shieldSpawnData.Count > 0) {
            //DO RANDOM CHANCE TO SEE IF YOU GET A SHIELD OR SOMETHING ELSE
            float randomValue = UnityEngine.Random.Range(0f, 1f);
            float difficultyRate = Difficulty.config.ShieldSpawnRate.Evaluate(Difficulty.Ratio);
            // Example: a rate of 0.3 and a draw of 0.25 spawn a shield; a draw of 0.4 does not.
            bool didSpawnShield = randomValue < difficultyRate;
            var shieldSpawnPoint = msg.pathChunk.shieldSpawnData.Random();
            var position = shieldSpawnPoint.position;
            if (chunkData.Mirrored) {
                // The point is chosen before the roll, so the shield and the fallback pickups use
                // the same position.
                position = shieldSpawnPoint.position.FlipX();
            }

            if (didSpawnShield) {
                //Spawn the shield pickup
                EntityFactory.GameWorld.Pickup.ShieldPickup.Create(msg.pathChunk.transform.position + position);
            }
            else {
                //increase the chance
                shieldData.shieldSpawnProbability += shieldData.probabilityIncrease;
            }

            if (!didSpawnShield) {
                // Each branch draws a new number, so the real odds drop down the chain. Score
                // multiplier is 5%, super fist 0.95×0.05 = 4.75%, super speed about 4.51%, and gem
                // 0.95³×0.03 ≈ 2.57%. About 83% of the time nothing spawns.
                if (UnityEngine.Random.Range(0f, 1f) < SCORE_MULTIPLIER_CHANCE) {
                    EntityFactory.GameWorld.Pickup.ScoreMultiplier.Create(msg.pathChunk.transform.position + position);
                }
                else if (UnityEngine.Random.Range(0f, 1f) < SUPER_FIST_CHANCE) {
                    EntityFactory.GameWorld.Pickup.FactorySuperFist.Create(msg.pathChunk.transform.position + position);
                }
                else if (UnityEngine.Random.Range(0f, 1f) < SUPER_SPEED_CHANCE) {
                    EntityFactory.GameWorld.Pickup.FactorySuperSpeed.Create(msg.pathChunk.transform.position + position);
                }
                else if(UnityEngine.Random.Range(0f, 1f) < GEM_CHANCE) {
                    EntityFactory.GameWorld.Pickup.FactoryGem.Create(msg.pathChunk.transform.position + position);
                }
            }
        }
    }
}
