/*
 * States of the nav zone API; Disabled is the zero default.
 */
namespace Assets.Scripts.Controllers.World.ZoneSystem.ZoneApi
{
    public enum NavZoneApiState
    {
        Disabled,
        Enabled,
        TrackPlayer
    }
}
