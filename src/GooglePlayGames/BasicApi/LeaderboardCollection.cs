/*
 * Selects a public or a social leaderboard; Social is implicitly 2.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardCollection
    {
        Public = 1,
        Social
    }
}
