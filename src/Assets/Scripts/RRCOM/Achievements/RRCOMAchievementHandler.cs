/*
 * Finds every concrete achievement type by reflection once, then sets up achievements for each
 * player entity: it deactivates the previous set, fills or extends the player's saved list,
 * activates it, and broadcasts the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVELIX.Messages;

[InitializeClass(-1)]
public static class RRCOMAchievementHandler
{
	static List<Type> achievementTypes;
	static List<RRCOMAchievement> achievements;

	[InitializeMethod]
	static void Init()
	{
		// Only non-abstract subclasses in the base class's assembly are found; each needs a
		// parameterless constructor for Activator.
		achievementTypes = (from t in typeof(RRCOMAchievement).Assembly.GetTypes()
		                    where typeof(RRCOMAchievement).IsAssignableFrom(t) && !t.IsAbstract
		                    select t).ToList();
		Entity.AffectAll(e => e.HasComponent<PlayerDataComponent>(), SetupAchievements);
	}

	static void SetupAchievements(Entity playerEntity)
	{
		// Deactivating first detaches the old player's listeners, so progress is not counted
		// twice.
		if (achievements != null)
			achievements.ForEach(ach => ach.Deactivate());
		PlayerDataComponent player = playerEntity.GetComponent<PlayerDataComponent>();

		// initialize player achievements if empty
		if (player.achievements.Count == 0)
		{
			player.achievements =
				(from t in achievementTypes
				 select (RRCOMAchievement) Activator.CreateInstance(t)).ToList();
		}

		// if new achievements were added in an update, add them to the player
		if (player.achievements.Count != achievementTypes.Count)
		{
			foreach (var t in achievementTypes.Except(from x in player.achievements select x.GetType()))
			{
				player.achievements.Add((RRCOMAchievement) Activator.CreateInstance(t));
			}
		}

		achievements = player.achievements;
		achievements.ForEach(ach => ach.Activate());
		// Listeners receive the same list instance the player holds, not a copy.
		MSGer.Post<MSGS.ACHIEVEMENTS_UPDATED>(msg => msg.achievements = achievements);
	}
}
