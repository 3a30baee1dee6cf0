/*
 * Selects top scores or a player-centered start; PlayerCentered is implicitly 2.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered
    }
}
