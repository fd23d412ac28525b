/*
 * Holds no state; its only member is an empty constructor.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerInputCommandsController
    {
        public PlayerInputCommandsController()
        {
            
        }

    }
}
