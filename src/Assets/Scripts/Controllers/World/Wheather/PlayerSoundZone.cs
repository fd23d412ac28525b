/*
 * Sound zones the player can be in; None is the zero default.
 */
namespace Assets.Scripts.Controllers.World.Wheather
{
    public enum PlayerSoundZone
    {
        None,
        Beach,
        Forest,
        NightForest,
        UnderWater
    }
}
