/*
 * Creates a patrolling enemy with the shared BaseEnemy setup and gives it two endpoints placed
 * relative to its spawn position. The speed argument becomes a SmoothStep interpolation duration,
 * and the line renderer is set to draw the path between the two endpoints.
 */
using FullSerializer;
using MSGS;
using IXVELIX;
using IXVELIX.Interpolations;
using IXVELIX.ObjectPooling;
using System;
using UnityEngine;

namespace EntityFactory.Enemies {
    public static class Patrolling {
        static int count;

        /// <summary>
        /// For example, position (5,0,0) with fromPos (-2,0,0) and toPos (2,0,0) gives endpoints
        /// (3,0,0) and (7,0,0); the speed argument is used as a duration, so a larger value gives a
        /// slower patrol.
        /// </summary>
        public static Entity Create(Vector3 position, Vector3 fromPos, Vector3 toPos, float speed) {
            var entity = new Entity("Patroller " + (count++));

            var references = ObjectPoolHandler.Get<PatrollingRefs>("Patroller");

            BaseEnemy.Create(
                entity, references.transform, position, 10f, references.collisionHook,
                Difficulty.config.PatrollerSpeed, references.transform,
                references.pixelBloodColor
            );

            entity.AddComponents(
                new PatrollerComponent { references = references },
                new FromToComponent { from = position + fromPos, to = position + toPos },
                new InterpolationComponent { duration = speed, method = Interpolation.SmoothStep },
                new LineRenderComponent { lineRender = references.lineRenderer }
            );

            // The points are read back from the stored component, so the drawn line uses exactly
            // the same offset endpoints as the patrol.
            Vector3[] points = new Vector3[] {
                entity.GetComponent<FromToComponent>().from,
                entity.GetComponent<FromToComponent>().to,
             };
            references.lineRenderer.SetPositions(points);

            entity.AddBehaviours(
                new PatrolBehaviour { StartOnAdd = true },
                new PatrollerDeathBehaviour { StartOnAdd = true }
            );

            entity.Activate();

            return entity;
        }
    }
}
