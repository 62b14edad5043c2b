/*
 * Counts cloud pickups toward staged goals; activation hooks a pickup handler onto each entity
 * matched by DustyPredicate, and deactivation hands both hook and unhook callbacks to UnAffectAll
 * to detach it.
 */
using IXVELIX.Messages;

namespace RRCOMAchievements
{
	public class PixelCloudAchievement : RRCOMAchievement
	{
		public PixelCloudAchievement()
		{
			title               = "Coinivore";
			description         = "Hungry for money? Pick up coins, you'll be full before you know it!";
			stageGoals          = new[] { 10, 100, 1000, 10000, 100000 };
			Progress            = 0;
			globalAchievementId = "coinivore";
		}

		public override void OnActivate()
		{
			Entity.AffectAll(DustyPredicate, HookEvents);
		}

		public override void OnDeactivate()
		{
			Entity.UnAffectAll(DustyPredicate, HookEvents, UnhookEvents);
		}

		/// <summary>
		/// Listens on the entity's own messager rather than the global one, so only that entity's
		/// pickups count.
		/// </summary>
		void HookEvents(Entity e)
		{
			e.Messager.AddListener<MSGS.DUSTY_PICKUP_CLOUD>(OnCloudPickup);
		}

		void UnhookEvents(Entity e)
		{
			e.Messager.RemoveListener<MSGS.DUSTY_PICKUP_CLOUD>(OnCloudPickup);
		}

		/// <summary>
		/// Each pickup message adds exactly one, whatever its content.
		/// </summary>
		void OnCloudPickup(MSG unused)
		{
			Progress += 1;
		}
	}
}
