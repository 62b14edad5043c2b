/*
 * Counts jumps toward staged goals from ten to one hundred thousand; while active, each jump input
 * message raises Progress by one.
 */
using IXVELIX.Messages;

namespace RRCOMAchievements
{
	public class JumpAchievement : RRCOMAchievement
	{
		public JumpAchievement()
		{
			title               = "Jump-o-mania";
			description         = "Jumping isn't only for plumbers who are dressed in red and blue!";
			stageGoals          = new[] { 10, 100, 1000, 10000, 100000 };
			Progress            = 0;
			globalAchievementId = "jumpomania";
		}

		public override void OnActivate()
		{
			MSGer.AddListener<MSGS.INPUT_JUMPED>(Jumped);
		}

		public override void OnDeactivate()
		{
			// Removes the same handler added on activation, so jumps stop counting after
			// deactivation.
			MSGer.RemoveListener<MSGS.INPUT_JUMPED>(Jumped);
		}

		/// <summary>
		/// The message content is ignored because every jump counts the same.
		/// </summary>
		void Jumped(MSG unused)
		{
			Progress += 1;
		}
	}
}
