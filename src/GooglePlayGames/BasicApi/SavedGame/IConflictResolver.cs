namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Represents a conflict resolver for the Saved Games API.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Resolves the conflict by choosing the given metadata. The contents
        /// will be the same as the chosen metadata.
        /// </summary>
        /// <remarks>
        /// Use this overload when you want to simply select one of the two versions of
        /// the saved game and ignore any changes, taking whatever is in that version as
        /// the updated data.
        /// </remarks>
        /// <param name="chosenMetadata">Chosen metadata.</param>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);

        /// <summary>
        /// Resolves the conflict by choosing the given metadata, and applying
        /// a metadata update on top. The contents after resolution will be the
        /// given updated data.
        /// </summary>
        /// <remarks>
        /// Use this overload when you want to select the given version as the primary source
        /// of data and then apply metadata changes (eg. description) stored in the given metadataUpdate_
        /// and then update the save with the given updatedData.
        /// </remarks>
        /// <param name="chosenMetadata">Chosen metadata.</param>
        /// <param name="metadataUpdate">Metadata update.</param>
        /// <param name="updatedData">Updated data.</param>
        void ResolveConflict(ISavedGameMetadata chosenMetadata,
            SavedGameMetadataUpdate metadataUpdate, byte[] updatedData);
    }

}
