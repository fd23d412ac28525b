/*
 * Objects a player can grab and later place, each step returning a bool.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;

namespace Assets.Scripts.Models.Interactive.Interfaces
{
    public interface IMoveable
    {
        bool Grab(PlayerViewController player);
        bool Place();
    }
}
