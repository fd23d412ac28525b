// Stand-in for Google Play Games' GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata (written from the game's calls, not the product's code).
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }

        string Filename { get; }

        string Description { get; }

        TimeSpan TotalTimePlayed { get; }
    }
}
