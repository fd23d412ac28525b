/*
 * Stages of the game, from the core scene to an initialized level.
 */
namespace Assets.Scripts.Controllers
{
    public enum GameState
    {
        CoreScene,
        MainMenu,
        IntroScene,
        LevelInitialized
    }
}
