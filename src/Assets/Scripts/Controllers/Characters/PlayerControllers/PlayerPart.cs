/*
 * Names parts of the player; its only value is carry.
 */
namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public enum PlayerPart
    {
        carry
    }
}
