/*
 * Builds the game-world entity, which holds no data components and three behaviours for world
 * setup, audio playback and camera fading, each flagged to start when added.
 */
using EntityBehaviours;
using DataComponents;
using UnityEngine;
using EntityBehaviours.Audio;
using IXVELIX.ObjectPooling;

namespace EntityFactory.GameWorld
{
    public static class GameWorld
    {
        public static Entity Create()
        {
            Entity entity = new Entity("GameWorld");

            // An empty array is passed, so this entity is made of behaviours only.
            entity.AddComponents(new IComponent[] { });

            entity.AddBehaviours(
                new SetupGameWorldBehaviour() { StartOnAdd = true },
                new AudioPlayBehaviour() { StartOnAdd = true },
                new CameraFadeBehaviour() { StartOnAdd = true });

            entity.Activate();
            return entity;
        }
    }
}
