/*
 * Adds one to progress for each near-miss message on an entity with DustyComponent, subscribing on
 * activation and unsubscribing on deactivation.
 */
using IXVELIX.Messages;

namespace RRCOMAchievements
{
	public class NearMissAchievement : RRCOMAchievement
	{
		public NearMissAchievement()
		{
			title               = "Touchingly Close";
			description         = "Near misses!.. Wait... is that a hit or a miss that is near?";
			stageGoals          = new[] { 10, 100, 1000, 10000, 100000 };
			Progress            = 0;
			globalAchievementId = "touchingly_close";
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
#pragma warning disable 618
			// CS0618, the obsolete-member warning, is silenced only around this subscription.
			e.Messager.AddListener<MSGS.ENTITY_NEAR_MISS>(OnNearMiss);
#pragma warning restore 618
		}

		void UnhookEvents(Entity e)
		{
			e.Messager.RemoveListener<MSGS.ENTITY_NEAR_MISS>(OnNearMiss);
		}

		void OnNearMiss(MSG unused)
		{
			Progress += 1;
		}
	}
}
