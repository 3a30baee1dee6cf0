namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Select Saved Game UI results.
    /// </summary>
    public enum SelectUIStatus
    {
        /// <summary>
        /// Positive values are outcomes of the UI itself and negative values are failures. No
        /// member is 0.
        /// </summary>
        SavedGameSelected = 1, /* A saved game was successfully selected. */

        UserClosedUI = 2, /* The user closed the UI window. */

        InternalError = -1, /* An internal unexpected error. */

        TimeoutError = -2, /* The request timed out. */

        AuthenticationError = -3, /* The user was not authenticated. */

        BadInputError = -4 /* Bad data or data was not available. */
    }
}
