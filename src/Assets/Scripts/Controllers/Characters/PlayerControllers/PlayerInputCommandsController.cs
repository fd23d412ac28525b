using Assets.Scripts.UI._2dTools;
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
