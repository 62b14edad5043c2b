/// <summary>
/// Holds string identifiers for achievements and the score leaderboard. Because they are const,
/// their values are copied into every caller at compile time.
/// </summary>
public static class RRCOMResources {
	public const string achievement_good_job_you_died = "ACHIEVEMENT_ID_PLACEHOLDER_1";
	public const string achievement_you_started_the_game = "ACHIEVEMENT_ID_PLACEHOLDER_2";
	public const string achievement_reach_1000_points = "ACHIEVEMENT_ID_PLACEHOLDER_3";
	public const string leaderboard_score = "LEADERBOARD_ID_PLACEHOLDER";
	public const string achievement_avchivement_5 = "ACHIEVEMENT_ID_PLACEHOLDER_4";
	public const string achievement_you_reached_a_pocket = "ACHIEVEMENT_ID_PLACEHOLDER_5";
}
