/*
 * Builds a swinging enemy from a pooled reference object and returns it activated. The shared
 * enemy setup in BaseEnemy runs first, and then the head is offset along the swing arm.
 * Swing-specific components and three behaviours are added after that, and the entity is activated
 * last.
 */
using IXVELIX;
using UnityEngine;
using FullSerializer;
using IXVELIX.ObjectPooling;

namespace EntityFactory.Enemies {
	public static class Swinger {
		/// <summary>
		/// Post-incremented so each swinger gets a distinct name, starting at "Swinger 0".
		/// </summary>
		static int count = 0;

		public static Entity Create(Vector3 position, float radius, bool rotateClockwise, float speed) {

			var entity = new Entity("Swinger " + (count++));

			var references = ObjectPoolHandler.Get<SwingerRefs>("Swinger");

			// The shared enemy setup runs on this entity before the swing-specific components are
			// added.
			BaseEnemy.Create(
                entity, references.transform, position, speed, references.collisionHook,
                Difficulty.config.SwingerSpeed, references.head, references.pixelBloodColor
                );

			// The head sits at half the radius along local up; a radius of 4 places it at local y
			// = 2.
			references.head.transform.localPosition = Vector3.up * radius * 0.5f;

            entity.AddComponents(
                new RotateViewComponent {
                    rotationTransform = references.swingPoint,
                    rotateClockwise = rotateClockwise
                },
                new LineRenderComponent { lineRender = references.lineRenderer },
                new SwingerComponent { references = references,
                    head = references.head,
                    swingPoint = references.swingPoint,
                    trail = references.trail,
                }
            );
            

			// All three behaviours set StartOnAdd, and they are added after the components above.
			entity.AddBehaviours(
                new SwingerRotationBehaviour { StartOnAdd = true },
				new LinerenderUpdateBehaviour { StartOnAdd = true },
				new SwingerDeathBehaviour { StartOnAdd = true }
			);

			// Activated only after all components and behaviours are in place.
			entity.Activate();

			return entity;
		}


	}

}
