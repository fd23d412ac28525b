// Stand-in for Google Play Games' GooglePlayGames.BasicApi.SavedGame.ISavedGameClient (written from the game's calls, not the product's code).
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Declares only these four methods; the plugin's interface also has FetchAllSavedGames and
    /// Delete.
    /// </summary>
    public interface ISavedGameClient
    {
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);

        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }
}
