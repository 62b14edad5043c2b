/*
 * Creates the entity that drives path creation. It gets fresh path, pocket and shield spawn data,
 * plus a reference to the player character taken from the Main singleton, which must exist when
 * Create runs.
 */
using EntityBehaviours;
using DataComponents;

namespace EntityFactory.Path
{
    public static class PathManager
    {
        public const float MAX_SPAWN_DISTANCE = 60f;

        public static int count = -1;

        public static Entity Create()
        {
            // count starts at -1 and is post-incremented, so the first manager is named
            // "PathManager -1" and the next "PathManager 0".
            Entity entity = new Entity("PathManager " + count++);
            entity.AddComponents(new PathDataComponent(),
                                 new EntityReferenceComponent() { entity = Singleton<Main>.Instance.plCharacter },
                                 new PocketSpawnComponent(),
                                 new ShieldPickupSpawnDataComponent());
    
            entity.AddBehaviours(new RemoveOnRestartBehaviour(),
                                 new PathCreationBehaviour() { StartOnAdd = true });

            entity.Activate();
            return entity;
        }
    }
}
