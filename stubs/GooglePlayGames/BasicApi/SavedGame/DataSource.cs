// Stand-in for Google Play Games' GooglePlayGames.BasicApi.SavedGame.DataSource (written from the game's calls, not the product's code).
namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum DataSource
    {
        ReadCacheOrNetwork
    }
}
