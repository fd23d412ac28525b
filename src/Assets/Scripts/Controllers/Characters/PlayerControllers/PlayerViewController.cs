/*
 * Unity component that builds and owns the player's controllers and ticks them each frame. Init
 * must run first: it wires the movement and equipment components already on this object and
 * constructs the plain controllers. LinkPlayerUi adds the UI component afterwards. Stats,
 * interaction and equipment code reach the UI through this object, so the UI must be linked before
 * those paths run. Update forwards to OnUpdate, which does nothing until Init has finished and
 * while the player is dead or asleep. The other public methods forward to a single controller.
 */
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions;
using Assets.Scripts.Controllers.PlayerControls;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.PlayerItems;
using Assets.Scripts.UI.GameUi.HUD;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerViewController : MonoBehaviour
    {
        public Transform CachedTransform { get; private set; }
        public GameManager GameManager { get; protected set; }

        public PlayerDataSerializationController DataSerializationController { get; private set; }
        public PlayerMovementController PlayerMovementController { get; private set; }

        public PlayerCraftController CraftController { get; protected set; }
        public PlayerCameraFxController PlayerCameraFxController { get; private set; }
        public PlayerStatsController PlayerStatsController { get; protected set; }
        public PlayerWorldInteractionController WorldInteractionController { get; protected set; }
        public PlayerInventoryController InventoryController { get; protected set; }
        public InputController InputController { get; protected set; }
        public PlayerEquipmentController PlayerEquipmentController { get; private set; }
        public PlayerUiController PlayerUiController { get; private set; }
        public bool Initialized { get; private set; }
        public BasePlayerAction CurrentPlayerAction { get; set; }

        /// <summary>
        /// GameManager is assigned before anything is constructed, because the controllers built
        /// below receive it. Movement and equipment come from GetComponent, so both components must
        /// already be on this game object.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            CachedTransform = transform;
            PlayerMovementController = gameObject.GetComponent<PlayerMovementController>();
            PlayerMovementController.Initialize(GameManager);

            DataSerializationController = new PlayerDataSerializationController(GameManager);
            CraftController = new PlayerCraftController(GameManager);

            PlayerCameraFxController = new PlayerCameraFxController(GameManager);
            PlayerCameraFxController.InitializeScreenEffectsController();

            PlayerStatsController = new PlayerStatsController(GameManager);
            WorldInteractionController = new PlayerWorldInteractionController(GameManager);
            InventoryController = new PlayerInventoryController(GameManager);
            InputController = new InputController(GameManager);
            PlayerEquipmentController = gameObject.GetComponent<PlayerEquipmentController>();
            PlayerEquipmentController.Initialize(GameManager);

            // Set last, so OnUpdate ticks nothing until every controller above exists.
            Initialized = true;
        }

        public void LinkPlayerUi()
        {
            PlayerUiController = gameObject.AddComponent<PlayerUiController>();
            PlayerUiController.Init(GameManager);

            // Runs after the UI component is added and initialised.
            PlayerEquipmentController.SetEmptyHands();
        }

        public void SetNewGameSettings()
        {
            // Uses local wall-clock time. Zeroes play time and the airdrop day, and adds the
            // starter items to the inventory.
            PlayerStatsController.StartGameTime = System.DateTime.Now;
            PlayerStatsController.TotalSecondsPlayed = 0;

            InventoryController.PlayerInventory.AddItem(ItemHolderFactory.GetItem("knife", 1));
            InventoryController.PlayerInventory.AddItem(ItemHolderFactory.GetItem("antidote", 3));
            InventoryController.PlayerInventory.AddItem(ItemHolderFactory.GetItem("water_bottle", 5));
            InventoryController.PlayerInventory.AddItem(ItemHolderFactory.GetItem("canned_food_fish", 4));
            InventoryController.PlayerInventory.AddItem(ItemHolderFactory.GetItem("keycard_green", 1));

            PlayerStatsController.LastAirDropDay = 0;
        }

        private void Update()
        {
            OnUpdate(Time.deltaTime);
        }

        #region Ticking

        protected void OnUpdate(float deltaTime)
        {
            if (!Initialized)
                return;

            // A dead or sleeping player skips every tick below, including movement and input.
            // IsPlayerActive itself may start or end sleep.
            if (!PlayerStatsController.IsPlayerActive())
                return;

            PlayerStatsController.UpdateMainPlayerStats(deltaTime);

            WorldInteractionController.ManualUpdate(deltaTime);

            UpdatePlayerActions(deltaTime);

            PlayerMovementController.ManualUpdate(deltaTime);
            InputController.ManualUpdate(deltaTime);
            CraftController.ManualUpdate(deltaTime);
        }

        /// <summary>
        /// The action is ticked first and dropped in the same frame it reports IsDone.
        /// CurrentPlayerAction has a public setter, so other code can replace it at any time.
        /// </summary>
        private void UpdatePlayerActions(float deltaTime)
        {
            if (CurrentPlayerAction != null)
            {
                CurrentPlayerAction.OnUpdate(deltaTime);
                if (CurrentPlayerAction.IsDone)
                {
                    CurrentPlayerAction = null;
                }
            }
        }
        #endregion

        public void LockRotation(bool enableLock)
        {
            PlayerMovementController.RotationLocked = enableLock;
        }

        public void LockMovement(bool enableLock)
        {
            PlayerMovementController.Locked = enableLock;
        }

        public void UseItem(ItemHolder itemHolder)
        {
            PlayerEquipmentController.OnQuickSlotClicked(itemHolder);
        }

        public void MakeDamage(float damage)
        {
            PlayerStatsController.MakeDamage(damage);
        }

        public void CreateWorldObject(ItemHolder itemHolder)
        {
            // Goes through the UI hierarchy, so LinkPlayerUi must have run.
            PlayerUiController.GameScreenView.PlayerPanel.EquipmentPanel.DropPlace.CreateWorldObject(itemHolder);
        }

        public void CreateWorldObjectFromRecipe(ItemBase item)
        {
            PlayerUiController.GameScreenView.PlayerPanel.EquipmentPanel.DropPlace.CreateWorldObjectsFromRecipe(item);
        }

        public void SetWorkbench(WorkbenchController workbenchController)
        {
            CraftController.SetWorkbench(workbenchController);
        }

        public void UnsetWorkbench(WorkbenchController workbenchController)
        {
            CraftController.UnsetWorkbench(workbenchController);
        }

        public void SetAutoAimMode(bool enable)
        {
            WorldInteractionController.AutoAimMode = enable;
        }
    }
}
