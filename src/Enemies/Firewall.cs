/*
 * Creates a firewall entity at a given position, using a pooled view and holding a reference to
 * the main player character. It gets a base speed of 25 and a difficulty speed taken from the
 * config, and is then activated.
 */
using FullSerializer;
using MSGS;
using IXVELIX;
using UnityEngine;
using IXVELIX.ObjectPooling;

namespace EntityFactory.Enemies {
	public static class Firewall {
		/// <summary>
		/// Incremented on each call, so the names run "Firewall 0", "Firewall 1" and so on.
		/// </summary>
		static int count = 0;

		public static Entity Create(Vector3 position) {
			var entity = new Entity("Firewall " + (count++));

			var view = ObjectPoolHandler.Get<Transform>("Firewall");
			view.transform.position = position;
			// Pooled views may come back inactive, so the view is re-enabled here.
			view.gameObject.SetActive(true);

			entity.AddComponents(
				new ViewComponent(view, entity),
				new EntityReferenceComponent { entity = Singleton<Main>.Instance.plCharacter },
				new FirewallComponent(),
				new SpeedComponent { Speed = 25f },
                new DifficultySpeedComponent { Speed = Difficulty.config.HolstebroSpeed }
            );

			entity.AddBehaviours(
				new RemoveOnRestartBehaviour { StartOnAdd = true },
				new FirewallFollowBehaviour { StartOnAdd = true },
                new DifficultySpeedBehaviour { StartOnAdd = true }
			);

			entity.Activate();

			return entity;
		}
	}
}
