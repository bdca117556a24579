/*
 * Constant identifier strings for three high-score leaderboards, named classic, quick and endless,
 * shared by any caller that references them.
 */
namespace obretia {
    public static class GPGSIDs {
        public const string leaderboard_highscore_leaderboard_classic = "LEADERBOARD_HIGHSCORE_CLASSIC_ID";
        public const string leaderboard_highscore_leaderboard_quick = "LEADERBOARD_HIGHSCORE_QUICK_ID";
        public const string leaderboard_highscore_leaderboard_endless = "LEADERBOARD_HIGHSCORE_ENDLESS_ID";
    }
}
