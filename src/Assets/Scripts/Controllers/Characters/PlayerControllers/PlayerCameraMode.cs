/*
 * Chooses the player's fog: the normal scene values or the fixed underwater ones.
 */
namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public enum PlayerCameraMode
    {
        Normal,
        Underwater
    }
}
