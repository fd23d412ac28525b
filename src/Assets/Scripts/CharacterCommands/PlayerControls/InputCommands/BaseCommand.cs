/*
 * Base for player input commands: each command keeps the game manager and does its work in
 * Run(Vector2?), while the parameterless Run forwards null for button-style input.
 */
namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    public abstract class BaseCommand
    {
        protected GameManager _gameManager;

        protected BaseCommand(GameManager gameManager)
        {
            this._gameManager = gameManager;
        }

        public virtual void Run()
        {
            this.Run(null);
        }

        public abstract void Run(System.Nullable<UnityEngine.Vector2> value);
    }
}
