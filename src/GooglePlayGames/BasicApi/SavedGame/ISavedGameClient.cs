using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Provides an interface to the Saved Games API. Obtained by calling
    /// PlayGamesPlatform.RealtimeMultiplayer.SavedGame, this interface
    /// allows use to perform operations on the Saved Games API, which allows
    /// an individual player to upload, download, and share data associated
    /// with several save slots.
    /// 
    /// <para>Conceptually, the Saved Games API works on a Game Save Slot.
    /// This is a container with metadata, and a binary blob of data whose
    /// interpretation is up to the application.</para>
    /// </summary>
    /// <remarks>The Saved Games API provides conflict resolution. Tere are several
    /// methods to open a save game slot to get the current state of the save. However
    /// it is important to realized the current state can change.  Therefore, the current
    /// api provides a way to commit your changes and report the current state of the
    /// game to the caller.  This process will also handle all the automatic conflict
    /// resolution that occurred.
    /// <p/>
    /// When the current state is reported when saving a game, it will use the metadata
    /// associated with the current state.  Also, the data read will be the current state.
    /// <p/> 
    /// This can get tricky when publishing new information for a game.  When publishing
    /// a new description, it needs to be current to the latest game save.  This means
    /// rather than just update the description, the game should read the
    /// data, save it along with the new description in an atomic operation.  The return
    /// callback will then contain the results of the game save, and the corresponding
    /// metadata for that save.</remarks>
    /// @sa <a href="https://developers.google.com/games/services/android/savedgames">Saved Games API</a>
    public interface ISavedGameClient
    {
        /// <summary>
        /// Begins an operation to open a new saved game with the given filename.  The filename
        /// is the name of the saved game, and must be unique for the current
        /// authenticated user.
        /// </summary>
        /// <param name="filename">Filename.</param>
        /// <param name="source">Source.</param>
        /// <param name="resolutionStrategy">Resolution strategy.</param>
        /// <param name="callback">Callback.</param>
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
                                    ConflictResolutionStrategy resolutionStrategy,
                                    Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Begins an operation to open a new saved game with the given filename.  The filename
        /// is the name of the saved game, and must be unique for the current
        /// authenticated user.
        /// </summary>
        /// <param name="filename">Filename.</param>
        /// <param name="source">Source.</param>
        /// <param name="prefetchDataOnConflict">If set to <c>true</c> prefetch data on conflict.</param>
        /// <param name="conflictCallback">Conflict callback.</param>
        /// <param name="completedCallback">Completed callback.</param>
        void OpenWithManualConflictResolution(string filename, DataSource source,
                                              bool prefetchDataOnConflict,
                                              ConflictCallback conflictCallback,
                                              Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        /// <summary>
        /// Reads the binary data associated with the given metadata request.  The metadata will
        /// be provided as part of the <see cref="SavedGameOpenCallback"/>.
        /// </summary>
        /// <param name="metadata">Metadata.</param>
        /// <param name="completedCallback">Completed callback provies the error status and the buffer of data. 
        /// On failure the number of bytes read will be 0, but the data will still be passed.</param>
        void ReadBinaryData(ISavedGameMetadata metadata,
         Action<SavedGameRequestStatus, byte[]> completedCallback);

        /// <summary>
        /// Begins an operation to commit the given data updateForMetadata to the saved game. The Open*
        /// method needs to be called prior to this method being used.
        /// </summary>
        /// <remarks>Note, if a conflict occurs, this method will commit any updates that were already in the
        /// metadata, discard the updated data, and return the currently committed (maybe conflicting) state
        /// as its resolution.</remarks>
        /// <param name="metadata">Metadata.</param>
        /// <param name="updateForMetadata">Metadata update.</param>
        /// <param name="updatedBinaryData">Updated binary data.</param>
        /// <param name="callback">Callback.</param>
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
                          byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Begins an operation to list all saved games associated with the current user.
        /// The states of the saved games are not guaranteed to be current.  If a current
        /// state is required, you must call Open* for the specific game name.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="callback">Callback.</param>
        void FetchAllSavedGames(DataSource source,
                                       Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);

        /// <summary>
        /// Begins an operation to display the "select a saved game" UI. Returns a <see cref="GooglePlayGames.BasicApi.SavedGame.SelectUIStatus">UIStatus</see> and the selected
        /// <see cref="GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata">ISavedGameMetadata</see> or null if no saved games are selected.
        /// </summary>
        /// <param name="uiTitle">Display this text on the title bar of the saved game selection UI.</param>
        /// <param name="maxDisplayedSavedGames">The maximum number of displayed saved games.</param>
        /// <param name="showCreateSaveUI">Whether to show the create save UI.</param>
        /// <param name="showDeleteSaveUI">Whether to show the delete save UI.</param>
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
                                   bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Unlike the other operations, Delete takes no callback, so no status reports whether the
        /// removal succeeded.
        /// </summary>
        void Delete(ISavedGameMetadata metadata);
    }
}
