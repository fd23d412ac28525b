/*
 * Owns the player's inventory: the constructor creates a PlayerInventory and initialises it, and
 * other controllers reach the bag, quick slots and equipment through the PlayerInventory field.
 */
using Assets.Scripts.Controllers.InventoryData;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerInventoryController
    {
        private GameManager _gameManager;
        private PlayerViewController _player;
        public PlayerInventory PlayerInventory;

        public PlayerInventoryController(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = gameManager.LevelManager.Player;
            PlayerInventory = new PlayerInventory();
            PlayerInventory.Init();
        }
    }
}
