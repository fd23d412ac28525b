// Stand-in for Google Play Games' GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate (written from the game's calls, not the product's code).
// The changes to a saved game's description and played time, made with its Builder.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public class SavedGameMetadataUpdate
    {
        internal readonly string UpdatedDescription;
        internal readonly TimeSpan? UpdatedPlayedTime;

        private SavedGameMetadataUpdate(string description, TimeSpan? playedTime)
        {
            UpdatedDescription = description;
            UpdatedPlayedTime = playedTime;
        }

        public class Builder
        {
            private string _description;
            private TimeSpan? _playedTime;

            public Builder WithUpdatedDescription(string description)
            {
                _description = description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                _playedTime = newPlayedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate(_description, _playedTime);
            }
        }
    }
}
