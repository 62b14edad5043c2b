/*
 * While active, counts ACHIEVEMENT_CHASER_KILLED messages into Progress, against stage goals from
 * 10 up to 100000. Deactivating removes the listener, so kills made while inactive go uncounted.
 */
using IXVELIX.Messages;

namespace RRCOMAchievements
{
	public class ChaserAchievement : RRCOMAchievement
	{
		public ChaserAchievement()
		{
			title               = "Chaser chaser";
			description         = "They chase you, you POW them from behind. Who is chasing whom now?";
			stageGoals          = new[] { 10, 100, 1000, 10000, 100000 };
			Progress            = 0;
			globalAchievementId = "chaser_chaser";
		}

		public override void OnActivate()
		{
			MSGer.AddListener<MSGS.ACHIEVEMENT_CHASER_KILLED>(ChaserKilled);
		}

		public override void OnDeactivate()
		{
			MSGer.RemoveListener<MSGS.ACHIEVEMENT_CHASER_KILLED>(ChaserKilled);
		}

		void ChaserKilled(MSG unused)
		{
			Progress += 1;
		}
	}
}
