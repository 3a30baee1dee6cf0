/*
 * Leaderboard time windows numbered 1 to 3: daily, weekly, all time.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly,
        AllTime
    }
}
