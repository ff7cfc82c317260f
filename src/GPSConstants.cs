/// <summary>
/// Compile-time string constants for five achievement identifiers and two leaderboard identifiers.
/// Because they are const, their values are copied into any code that uses them, so changing a
/// value means rebuilding that code.
/// </summary>
public static class GPSConstants {

	public const string achievement_achievement_5= "ACHIEVEMENT_5_ID_PLACEHOLDER";
	
	public const string leaderboard_story_mode_kills_count= "LEADERBOARD_STORY_MODE_KILLS_ID_PLACEHOLDER";
	
	public const string leaderboard_kill_count= "LEADERBOARD_KILL_COUNT_ID_PLACEHOLDER";
	
	public const string achievement_achievement_1= "ACHIEVEMENT_1_ID_PLACEHOLDER";
	
	public const string achievement_achievement_2= "ACHIEVEMENT_2_ID_PLACEHOLDER";
	
	public const string achievement_achievement_3= "ACHIEVEMENT_3_ID_PLACEHOLDER";
	
	public const string achievement_achievement_4= "ACHIEVEMENT_4_ID_PLACEHOLDER";
	
}
