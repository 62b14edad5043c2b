/*
 * Counts floating toward an achievement: each ENTITY_ATTACHED message on a Dusty entity adds the
 * rounded float time its FloatComponent currently holds to Progress.
 */
using IXVELIX.Messages;

namespace RRCOMAchievements
{
	public class FloatAchievement : RRCOMAchievement
	{
		/// <summary>
		/// FloatComponent of the most recently hooked entity; every attach message reads from it.
		/// </summary>
		private FloatComponent dustyFloat;

		public FloatAchievement()
		{
			title              = "Floaty McFloatface";
			description        = "Jump from a path and get Dusty flying! WEE" + "EE".Size(35) + "EE".Size(30) + "EE".Size(25) + "EE".Size(20) + "EE".Size(15) + "EE".Size(10);
			stageGoals         = new[] { 10, 100, 1000, 10000, 100000 };
			Progress           = 0;
			globalAchievementId = "floaty_mcfloatface";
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
			dustyFloat = e.GetComponent<FloatComponent>();
			e.AddRelayLocal<MSGS.ENTITY_ATTACHED>(DustyAttached);
		}

		void UnhookEvents(Entity e)
		{
			e.Messager.RemoveListener<MSGS.ENTITY_ATTACHED>(DustyAttached);
		}

		void DustyAttached(MSG unused)
		{
			// (int)(t + 0.5) rounds to nearest for non-negative times: 2.4 adds 2 and 2.5 adds 3.
			if (dustyFloat != null)
				Progress += (int)(dustyFloat.currentFloatTime + 0.5f);
		}
	}
}
