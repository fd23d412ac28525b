/*
 * Makes the player jump with a fixed speed, but only while the character controller reports it is
 * grounded, so presses in mid-air are dropped.
 */
namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    using Assets.Scripts.Controllers.Characters.PlayerControllers;

    public class JumpCommand : BaseCommand
    {
        private PlayerMovementController _playerMovementController;

        /// <summary>
        /// Passed to OnPlayerJump as the jump speed.
        /// </summary>
        private const float _jumpSpeed = 15f;

        public JumpCommand(GameManager gameManager) : base(gameManager)
        {
            this._playerMovementController = gameManager.LevelManager.Player.PlayerMovementController;
        }

        public override void Run(System.Nullable<UnityEngine.Vector2> value)
        {
            if (this._playerMovementController.CharacterController.isGrounded)
            {
                this._playerMovementController.OnPlayerJump(_jumpSpeed);
            }
        }
    }
}
