namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Preset conflict resolution strategies. Those strategies can be specified instead
    /// of using a conflict callback. The corresponding resolution will be applied
    /// automatically.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// Implicit numbering from 0 makes UseLongestPlaytime the default, and reordering members
        /// changes their numbers.
        /// </summary>
        UseLongestPlaytime,
        UseOriginal,
        UseUnmerged,
        UseManual,
        UseLastKnownGood,
        UseMostRecentlySaved,
    };
}
