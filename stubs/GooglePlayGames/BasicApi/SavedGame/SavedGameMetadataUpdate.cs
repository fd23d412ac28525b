// Stand-in for Google Play Games' GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate (written from the game's calls, not the product's code).
// Made with its Builder; nothing is ever committed here (see SignedOutSavedGameClient), so the changes are not kept.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public class SavedGameMetadataUpdate
    {
        public class Builder
        {
            public Builder WithUpdatedDescription(string description) => this;

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) => this;

            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate();
        }
    }
}
