/*
 * Adds one to progress for each shield pickup message on a Dusty entity, subscribing per entity on
 * activation and removing the listener on deactivation.
 */
using IXVELIX.Messages;

namespace RRCOMAchievements
{
	public class ShieldPickupAchievement : RRCOMAchievement
	{
		public ShieldPickupAchievement()
		{
			title               = "To shield or not to shield";
			description         = "Definitely take the shields! I ain't no noob, kid!";
			stageGoals          = new[] { 10, 100, 1000, 10000, 100000 };
			Progress            = 0;
			globalAchievementId = "wielding_shielding";
		}

		public override void OnActivate()
		{
			Entity.AffectAll(DustyPredicate, HookEvents);
		}

		public override void OnDeactivate()
		{
			Entity.UnAffectAll(DustyPredicate, HookEvents, UnhookEvents);
		}

		void HookEvents(Entity e)
		{
			e.Messager.AddListener<MSGS.DUSTY_PICKUP_SHIELD>(OnShieldPickup);
		}

		void UnhookEvents(Entity e)
		{
			e.Messager.RemoveListener<MSGS.DUSTY_PICKUP_SHIELD>(OnShieldPickup);
		}

		void OnShieldPickup(MSG unused)
		{
			// The increment goes through the Progress setter, so the tenth pickup reports stage 1.
			++Progress;
		}
	}
}
