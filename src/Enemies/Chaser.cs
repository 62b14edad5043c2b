/*
 * Builds a chaser enemy that starts at a point on a path, using a pooled view and a separate
 * pooled helper transform called FollowTransform. Direction and position are sampled from the path
 * at the given distance and used to place both objects. BaseEnemy.Create adds the shared enemy
 * setup, the speed values are then overridden, and the path, float, rotation and match-transform
 * components all point at the helper. After activation, a destroy relay returns the helper to the
 * pool and the collider is switched on.
 */
using UnityEngine;
using IXVELIX;
using FullSerializer;
using IXVELIX.ObjectPooling;
using EntityFactory;
using MSGS;

namespace EntityFactory.Enemies {
    public static class Chaser {
        /// <summary>
        /// Shared across all calls and incremented once per call, so the first chaser is named
        /// "Chaser: 0" and the next is "Chaser: 1".
        /// </summary>
        static int count;

        public static Entity CreateWaitUntilY(PathPositionComponent pathPosition, float y) {


            // This helper comes from its own pool, separate from the view, so it has to be
            // released on its own in the destroy relay below.
            var targetTransform = ObjectPoolHandler.Get("FollowTransform").transform;

            var entity = new Entity("Chaser: " + (count++));

            var references = ObjectPoolHandler.Get<ChaserRefs>("Chaser");
            // The pooled view gets the entity's name, so the scene object and the entity carry the
            // same label.
            references.name = entity.name;

            // Direction and position are both read at the same Distance, so the starting heading
            // matches the starting point.
            var dir = pathPosition.path.GetDirectionAtDistance(pathPosition.Distance);

            // The helper's forward axis is set to world up and its up axis is turned toward the
            // path direction.
            targetTransform.rotation = Quaternion.LookRotation(Vector3.up, dir);
            var pos = pathPosition.path.GetPositionFromDistance(pathPosition.Distance);
            references.transform.position = pos;
            targetTransform.position = pos;

            BaseEnemy.Create(
                entity, references.transform, pos,
                25f, references.collisionHook,
                Difficulty.config.ChaserSpeed, references.transform,
                references.pixelBloodColor
                );

            // These values replace the ones BaseEnemy.Create set: the chaser starts at speed 0,
            // with an acceleration of 1000.
            var speedComp = entity.GetComponent<SpeedComponent>();
            speedComp.Speed = 0;
            speedComp.Acceleration = 1000;
            speedComp.SpeedMaxResistance = 10;
            speedComp.SpeedMin = 0;
            speedComp.speedMode = SpeedComponent.SpeedModes.Constant;

            entity.AddComponents(
                pathPosition,
                new ChaserComponent { references = references },
                new MoveDirectionComponent { CurrentDirection = dir },
                new ParticleComponent(references.ParticleSystem),

                new VulnerableColliderComponent(new CollisionHook[] {
                    references.behindCollisionHook
                }),
                new FloatComponent { floatTarget = targetTransform, startFloatOnDeath = true },
                new RotationComponent() { view = targetTransform },
                new FollowPathComponent { targetTransform = targetTransform },
                new YThresholdComponent { yThreshold = y },
                new MatchTransformComponent { toTargetTransform = targetTransform, targetTransform = references.transform }
            );


            // AttachBehaviour and FloatBehaviour are added without StartOnAdd, unlike the rest.
            entity.AddBehaviours(
                new AttachBehaviour(),
                new FollowPathBehaviour() { StartOnAdd = true },
                new AccelerateBehaviour { StartOnAdd = true },
                new ParticleSprayBehaviour { StartOnAdd = true },
                new ChaserDeathBehaviour { StartOnAdd = true },
                new DetachOnPathEndBehaviour { StartOnAdd = true },
                new VulnerableColliderBehaviour { StartOnAdd = true },
                new FloatBehaviour(),
                new RotateWithDirectionBehaviour { StartOnAdd = true },
                new NotifyYThresholdBehaviour { StartOnAdd = true },
                new MatchTransformBehaviour { StartOnAdd = true }
            );

            entity.Activate();

            // When the entity is destroyed, the helper transform goes back to the pool.
            entity.AddRelayLocal<ENTITY_DESTROY>(msg => {
                ObjectPoolHandler.Release(targetTransform.gameObject);
            });

            // The collider is enabled last, after every component, behaviour and relay is in
            // place.
            entity.GetComponent<ColliderComponent>().Collider.enabled = true;

            return entity;
        }
    }
}
