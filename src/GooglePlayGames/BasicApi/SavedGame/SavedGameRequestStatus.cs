namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Status results for a request to open or write a saved game request.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        /**
         * The operation succeeded.
         */
        Success = 1,

        /**
         * The operation timed out.
         */
        TimeoutError = -1,

        /**
         * The operation failed due to some internal unexpected error.
         */
        InternalError = -2,

        /// <summary>
        /// The player was not authenticated
        /// </summary>
        AuthenticationError = -3, // user not authenticated

        /// <summary>
        /// Supplied data was not correct.
        /// </summary>
        BadInputError = -4
    }
}
