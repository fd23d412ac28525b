/*
 * What a path leads to: a waypoint, going back, or the player.
 */
namespace Assets.Scripts.Controllers.World.ZoneSystem
{
    public enum PathTarget
    {
        Waypoint,
        GoBack,
        Player
    }
}
