/*
 * Static version strings for the game and the Google store build.
 */
namespace Assets.Scripts.Controllers
{
public class GameVersionInfo
{
    public static string CurrentVersion = "0.83";
    public static string GoogleStoreVersion = "33";
}
}
