/*
 * Constant identifier strings for five level achievements and one leaderboard, kept here so
 * callers share a single value for each.
 */
namespace MakeTuka {
	public static class GPGSIds {
		/// <summary>
		/// Being const, each value is copied into calling code at build time, so changing one means
		/// rebuilding those callers.
		/// </summary>
		public const string achievement_level_25 = "ACHIEVEMENT_LEVEL_25_ID"; // <-- level_25
		public const string achievement_level_100 = "ACHIEVEMENT_LEVEL_100_ID"; // <-- level_100
		public const string achievement_level_150 = "ACHIEVEMENT_LEVEL_150_ID"; // <-- level_150
		public const string achievement_level_50 = "ACHIEVEMENT_LEVEL_50_ID"; // <-- level_50
		public const string achievement_level_200 = "ACHIEVEMENT_LEVEL_200_ID"; // <-- level_200
		public const string leaderboard_classic_leaderboard = "LEADERBOARD_CLASSIC_ID";
	}
}
