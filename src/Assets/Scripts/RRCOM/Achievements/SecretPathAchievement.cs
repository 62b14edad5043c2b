/*
 * Adds one to progress for each secret-path message on a Dusty entity, subscribing per entity on
 * activation and removing the listener on deactivation.
 */
using IXVELIX.Messages;

namespace RRCOMAchievements
{
	public class SecretPathAchievement : RRCOMAchievement
	{
		public SecretPathAchievement()
		{
			title               = "Secret life of Dusty";
			description         = "Discover the secret paths of the PixelVerse";
			stageGoals          = new[] { 10, 100, 1000, 10000, 100000 };
			Progress            = 0;
			globalAchievementId = "secret_life_of_dusty";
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
			e.Messager.AddListener<MSGS.SECRET_PATH_FOUND>(OnSecretPathFound);
		}

		void UnhookEvents(Entity e)
		{
			e.Messager.RemoveListener<MSGS.SECRET_PATH_FOUND>(OnSecretPathFound);
		}

		void OnSecretPathFound(MSG unused)
		{
			// The message content is ignored; each message counts as one, and the setter reports
			// any stage crossing.
			Progress += 1;
		}
	}
}
