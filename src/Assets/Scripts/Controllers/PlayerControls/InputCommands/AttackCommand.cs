/*
 * Turns an attack input into an attack on the player's equipment, ignoring the input while the
 * player is busy with another action.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    public class AttackCommand : BaseCommand
    {
        private PlayerViewController _playerViewController;

        public AttackCommand(GameManager gameManager) : base(gameManager)
        {
            // The player is read once at construction, so the command keeps acting on that
            // instance.
            _playerViewController = gameManager.LevelManager.Player;
        }
        
        /// <summary>
        /// The input value is not used.
        /// </summary>
        public override void Run(Vector2? value)
        {
            if (_playerViewController.CurrentPlayerAction != null)
            {
                return;
            }
            
            _playerViewController.PlayerEquipmentController.AttackClicked();
        }
    }
}
