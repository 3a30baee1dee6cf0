/*
 * Nearby initialization outcomes, implicitly numbered 0 to 2 starting from Success.
 */
namespace GooglePlayGames.BasicApi.Nearby
{
    public enum InitializationStatus
    {
        Success,
        VersionUpdateRequired,
        InternalError,
    }
}
