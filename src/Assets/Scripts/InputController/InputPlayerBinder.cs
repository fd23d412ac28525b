/*
 * Translates raw input events into player commands. Initialize builds one instance of each command
 * and must run before any handler, because every handler calls into those instances and the car
 * checks use the cached player. Button handlers from UI widgets, the keyboard and the gamepad call
 * the matching command's Run. The stick handlers choose between on-foot and car commands by
 * whether the player currently has a CarController. The X, Y, A and B slots are aliases for
 * existing commands, so gamepad buttons share state with the UI buttons.
 */
namespace Assets.Scripts.Controllers.PlayerControls
{
    using UnityEngine;
    using Assets.Scripts.Controllers.Characters.PlayerControllers;
    using InputCommands;

    public class InputPlayerBinder : MonoBehaviour
    {
        private RunCommand _runCommand;
        private StopRunCommand _stopRunCommand;
        private JumpCommand _jumpCommand;
        private MoveCommand _moveCommand;
        private RotateCommand _rotateCommand;
        private OpenMapCommand _openMapCommand;
        private OpenInventoryCommand _openInventoryCommand;
        private OpenCraftCommand _openCraftCommand;
        private UseCommand _useCommand;
        private StopUseCommand _stopUseCommand;
        private AttackCommand _attackCommand;
        private GetItemFromGroundCommand _getItemFromGroundCommand;
        private ReloadCommand _reloadCommand;
        private OpenShopCommand _openShopCommand;
        private AutoAimCommand _autoAimCommand;
        private MoveCarCommand _moveCarCommand;
        private RotateCarCommand _rotateCarCommand;
        private ChangeCarLightStateCommand _changeCarLightStateCommand;
        /// <summary>
        /// Gamepad face-button slots; they point at commands built in Initialize rather than at
        /// separate instances.
        /// </summary>
        private BaseCommand _xButtonCommand;
        private BaseCommand _yButtonCommand;
        private BaseCommand _aButtonCommand;
        private BaseCommand _bButtonCommand;
        private PlayerViewController _playerViewController;

        public InputPlayerBinder()
        {
        }

        public void Initialize(GameManager gameManager)
        {
            this._runCommand = new RunCommand(gameManager);
            this._stopRunCommand = new StopRunCommand(gameManager);
            this._jumpCommand = new JumpCommand(gameManager);
            this._moveCommand = new MoveCommand(gameManager);
            this._rotateCommand = new RotateCommand(gameManager);
            this._openMapCommand = new OpenMapCommand(gameManager);
            this._openInventoryCommand = new OpenInventoryCommand(gameManager);
            this._openCraftCommand = new OpenCraftCommand(gameManager);
            this._useCommand = new UseCommand(gameManager);
            this._stopUseCommand = new StopUseCommand(gameManager);
            this._attackCommand = new AttackCommand(gameManager);
            this._getItemFromGroundCommand = new GetItemFromGroundCommand(gameManager);
            this._reloadCommand = new ReloadCommand(gameManager);
            this._openShopCommand = new OpenShopCommand(gameManager);
            this._autoAimCommand = new AutoAimCommand(gameManager);
            this._moveCarCommand = new MoveCarCommand(gameManager);
            this._rotateCarCommand = new RotateCarCommand(gameManager);
            this._changeCarLightStateCommand = new ChangeCarLightStateCommand(gameManager);
            // X attacks, Y picks up from the ground, A jumps and B opens the inventory.
            this._xButtonCommand = this._attackCommand;
            this._yButtonCommand = this._getItemFromGroundCommand;
            this._aButtonCommand = this._jumpCommand;
            this._bButtonCommand = this._openInventoryCommand;
            this._playerViewController = gameManager.LevelManager.Player;
        }

        /// <summary>
        /// Press and release map to separate commands, so the widget must report both edges for
        /// running to stop.
        /// </summary>
        public void RunButtonPressed(GameObject go, bool pressed)
        {
            if (pressed)
            {
                this._runCommand.Run();
            }
            else
            {
                this._stopRunCommand.Run();
            }
        }

        public void JumpButtonClicked(GameObject go)
        {
            this._jumpCommand.Run();
        }

        /// <summary>
        /// The release goes to StopUseCommand, which exits the car when the player is driving, so
        /// releasing use while in a car leaves it.
        /// </summary>
        public void UseButtonPressed(GameObject go, bool pressed)
        {
            if (pressed)
            {
                this._useCommand.Run();
            }
            else
            {
                this._stopUseCommand.Run();
            }
        }

        public void MapButtonClicked(GameObject go)
        {
            this._openMapCommand.Run();
        }

        public void InventoryButtonClicked(GameObject go)
        {
            this._openInventoryCommand.Run();
        }

        public void AttackButtonClicked(GameObject go)
        {
            this._attackCommand.Run();
        }

        public void GetItemFromGroundClicked(GameObject go)
        {
            this._getItemFromGroundCommand.Run();
        }

        public void CraftButtonClicked(GameObject go)
        {
            this._openCraftCommand.Run();
        }

        public void ReloadButtonClicked(GameObject go)
        {
            this._reloadCommand.Run();
        }

        public void AutoAimButtonClicked(GameObject go)
        {
            this._autoAimCommand.Run();
        }

        public void ShopButtonClicked(GameObject go)
        {
            this._openShopCommand.Run();
        }

        /// <summary>
        /// Release sends a zero vector rather than null, because RotateCarCommand ignores null and
        /// the steering would otherwise stay turned.
        /// </summary>
        public void LeftRotateCarClicked(GameObject go, bool pressed)
        {
            this._rotateCarCommand.Run(pressed ? Vector2.left : Vector2.zero);
        }

        public void RightRotateCarClicked(GameObject go, bool pressed)
        {
            this._rotateCarCommand.Run(pressed ? Vector2.right : Vector2.zero);
        }

        /// <summary>
        /// Release sends a zero vector, which MoveCarCommand treats as no throttle.
        /// </summary>
        public void MoveForwardCarClicked(GameObject go, bool pressed)
        {
            this._moveCarCommand.Run(pressed ? Vector2.up : Vector2.zero);
        }

        public void MoveBackCarClicked(GameObject go, bool pressed)
        {
            this._moveCarCommand.Run(pressed ? Vector2.down : Vector2.zero);
        }

        public void CarLightClicked(GameObject go)
        {
            this._changeCarLightStateCommand.Run();
        }

        /// <summary>
        /// Leaving the car reuses the use-release command, which calls ExitCar when a car is
        /// present.
        /// </summary>
        public void LeaveCarClicked(GameObject go)
        {
            this._stopUseCommand.Run();
        }

        public void XButtonPressed()
        {
            this._xButtonCommand.Run();
        }

        public void YButtonPressed()
        {
            this._yButtonCommand.Run();
        }

        public void AButtonPressed()
        {
            this._aButtonCommand.Run();
        }

        public void BButtonPresssed()
        {
            this._bButtonCommand.Run();
        }

        /// <summary>
        /// Unlike the acceleration handlers below, the two stick handlers go straight to the
        /// on-foot commands without checking for a car; InputController's touch sticks use them.
        /// </summary>
        public void LeftStickChanged(Vector2? value)
        {
            this._moveCommand.Run(value);
        }

        public void RightStickChanged(Vector2 value)
        {
            this._rotateCommand.Run(value);
        }

        /// <summary>
        /// This is the keyboard path. On foot the vector moves the player. In a car the same vector
        /// drives throttle from y and steering from x: for example, W+D (20, 20) gives acceleration
        /// 1 and steering 0.1.
        /// </summary>
        public void LeftAccelerationChanged(Vector2? value)
        {
            if (this._playerViewController.WorldInteractionController.CarController == null)
            {
                this._moveCommand.Run(value);
            }
            else
            {
                // A null vector (keys released) zeroes the throttle, but RotateCarCommand ignores
                // null, so the steering keeps its last value.
                this._moveCarCommand.Run(value);
                this._rotateCarCommand.Run(value);
            }
        }

        /// <summary>
        /// Rotation input is dropped entirely while in a car.
        /// </summary>
        public void RightAccelerationChanged(Vector2 value)
        {
            if (this._playerViewController.WorldInteractionController.CarController == null)
            {
                this._rotateCommand.Run(value);
            }
        }

        /// <summary>
        /// Gamepad left stick: in a car it gives only throttle, and steering comes from the
        /// right-stick handler below.
        /// </summary>
        public void JoystickLeftStickChanged(Vector2? value)
        {
            if (this._playerViewController.WorldInteractionController.CarController == null)
            {
                this._moveCommand.Run(value);
            }
            else
            {
                this._moveCarCommand.Run(value);
            }
        }

        /// <summary>
        /// On foot the gamepad right stick turns the player, and when driving it steers the car.
        /// The joystick controller sends a trailing zero vector after release, so the steering
        /// recentres.
        /// </summary>
        public void JoystickRightStickChanged(Vector2 value)
        {
            if (this._playerViewController.WorldInteractionController.CarController == null)
            {
                this._rotateCommand.Run(value);
            }
            else
            {
                this._rotateCarCommand.Run(value);
            }
        }
    }
}
