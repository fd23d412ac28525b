/*
 * Handles what the player aims at and touches in the world: center-screen raycasts, item pickup,
 * object use, grabbing and placing movable objects, auto-aim at nearby animals, no-build zones,
 * and entering or leaving cars and water. ManualUpdate runs the timers and proximity checks each
 * active frame. It also turns the use button's pressed flag into either a short tap
 * (UseButtonClicked) or a hold of over one second (OnLongTap). Nearby items and animals are pushed
 * in from outside and dropped again here at a larger distance.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.Behaviours.BasicLifeFormBehavior;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models;
using Assets.Scripts.Models.PlayerItems;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerWorldInteractionController
    {
        /// <summary>
        /// Item offered to the get-item button. Set within squared distance 20 and cleared beyond
        /// 30, after pickup, or when its ItemHolder is null.
        /// </summary>
        public WorldItem NearWorldItem;
        public BasicLifeForm NearAnimal;
        /// <summary>
        /// Stays null if the player has no child marked as the carry part.
        /// </summary>
        public GameObject CarryObjectPoint;
        /// <summary>
        /// Non-null only during an interactive object's Use call in TryUseObject, so that object
        /// can read it.
        /// </summary>
        public IBaseInteractive CurrentUsableObject { get; set; }
        public bool CanBuild { get; private set; }
        public bool AutoAimMode { get; set; }
        public OihCarController CarController { get; set; }

        private GameManager _gameManager;
        private PlayerViewController _player;
        /// <summary>
        /// Movable object currently held. A long tap or PlaceMoveableObject places it and clears
        /// this.
        /// </summary>
        private IMoveable _currentMoveableObj;
        bool _useButtonPressed;
        float _useButtonPressTime;
        /// <summary>
        /// Hold time in seconds that separates a tap from a long tap. It is also the divisor for
        /// the button fill, so a 0.5 s hold shows half full.
        /// </summary>
        const float UseButtonPressTreshold = 1f; // long tap time

        const float USE_OBJECT_DISTANCE = 5f;
        /// <summary>
        /// Starts at 1, so the first label raycast runs after about a second. The zone timer below
        /// also starts at 1, then repeats every 3 s.
        /// </summary>
        float _raycastTimer = 1f;
        float _constructionZoneCheckTimer = 1f;
        /// <summary>
        /// Filled once in the constructor, so zones that appear later are not checked.
        /// </summary>
        List<Collider> _noConstructionZoneColliders = new List<Collider>();

        public PlayerWorldInteractionController(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = gameManager.LevelManager.Player;
            // Only zone objects that carry a Collider are kept.
            NoConstructionZoneController[] ncz = Object.FindObjectsOfType<NoConstructionZoneController>();
            foreach (var item in ncz)
            {
                var c = item.GetComponent<Collider>();
                if (c != null)
                {
                    _noConstructionZoneColliders.Add(c);
                }
            }

            PlayerPartMarker[] markers = _player.gameObject.GetComponentsInChildren<PlayerPartMarker>();
            foreach (PlayerPartMarker item in markers)
            {
                // If several markers are carry parts, the last one found wins.
                if(item.PlayerPart == PlayerPart.carry)
                    CarryObjectPoint = item.gameObject;
            }
        }

        public bool RaycastIgnorePlayer(Ray ray, out RaycastHit hitInfo, float dist)
        {
            // The player's CharacterController is itself a collider, so it is switched off for the
            // cast to keep the ray from hitting the player. Afterwards it is put back to its
            // earlier state, so while in a car it stays off. All interaction rays go through here.
            var enabled = _player.PlayerMovementController.CharacterController.enabled;
            _player.PlayerMovementController.CharacterController.enabled = false;
            var raycast = Physics.Raycast(ray, out hitInfo, dist);
            _player.PlayerMovementController.CharacterController.enabled = enabled;
            return raycast;
        }

        /// <summary>
        /// Finds the first object along the ray that has a T component. It raycasts repeatedly and
        /// disables each hit collider without one, so the next cast passes through it. Terrain or
        /// no hit ends the search with default. Example with 4 iterations: a wall, then a bush,
        /// then the target; the wall and bush are disabled, the target is returned, and both are
        /// re-enabled. Every exit re-enables the colliders it disabled, and 0 iterations returns
        /// default without casting.
        /// </summary>
        public T RaycastWhileNotFound<T>(Ray ray, float dist, int maxIterations = 4)
        {
            var runs = maxIterations;
            RaycastHit hitInfo;
            List<Collider> colliders = new List<Collider>();
            while (runs > 0)
            {
                if (RaycastIgnorePlayer(ray, out hitInfo, dist))
                {
                    if (hitInfo.collider is TerrainCollider)
                    {
                        foreach (var col in colliders)
                        {
                            col.enabled = true;
                        }
                        return default(T);
                    }
                    T result = hitInfo.collider.gameObject.GetComponent<T>();
                    if (result != null)
                    {
                        foreach (var col in colliders)
                        {
                            col.enabled = true;
                        }
                        return result;
                    }
                    colliders.Add(hitInfo.collider);
                    hitInfo.collider.enabled = false;
                }
                else
                {
                    foreach (var col in colliders)
                    {
                        col.enabled = true;
                    }
                    return default(T);
                }
                runs--;
            }

            foreach (var col in colliders)
            {
                col.enabled = true;
            }
            return default(T);
        }

        public void UseButtonClicked()
        {
            // A grabbed item in hand takes priority: the tap places it and nothing else happens.
            if (PlaceGrabItem())
                return;

            Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0.0f));
            RaycastHit Hit;
            if (RaycastIgnorePlayer(ray, out Hit, USE_OBJECT_DISTANCE))
            {
                if (Hit.collider != null)
                {
                    // Using comes before pickup, so an object that is both interactive and a world
                    // item is used, not collected.
                    GameObject objHited = Hit.collider.gameObject;
                    // check if we can use object
                    if (TryUseObject(objHited))
                        return;
                    // check if we touching Item
                    TryGetObject(objHited);
                }
            }
        }

        /// <summary>
        /// A new item is adopted only while none is held and it is within squared distance 20
        /// (about 4.5 units). UpdateGetItem drops it beyond 30, so an item at squared distance 25
        /// is kept if already chosen but not newly chosen. An item whose ItemHolder became null is
        /// cleared here.
        /// </summary>
        public void UpdateNearWorldItem(float sqrDistance, WorldItem wItem)
        {
            if (NearWorldItem == null)
            {
                if (sqrDistance < 20)
                {
                    NearWorldItem = wItem;
                    UpdateGetItemButton();
                }
            }
            else if (NearWorldItem.ItemHolder == null)
            {
                NearWorldItem = null;
            }
        }

        /// <summary>
        /// Returns true only when a held object was placed.
        /// </summary>
        public bool PlaceMoveableObject()
        {
            if (_currentMoveableObj != null)
            {
                _currentMoveableObj.Place();
                _currentMoveableObj = null;
                return true;
            }
            return false;
        }

        bool PlaceGrabItem()
        {
            // Returns what StopGrabItem reports. True ends the tap handling in UseButtonClicked.
            return _player.PlayerEquipmentController.StopGrabItem();
        }

        public void UpdateGetItem()
        {
            // if too far away from item
            if (NearWorldItem != null && NearWorldItem.SqrDistToPlayer > 30)
            {
                NearWorldItem = null;
            }
            UpdateGetItemButton();
        }

        /// <summary>
        /// Looks for IBaseInteractive on the hit object itself, then through a
        /// BaseInteractiveReference on it. Returns null when neither is present.
        /// </summary>
        IBaseInteractive GetInteractiveObject(GameObject mainGameObject)
        {
            IBaseInteractive interactiveObj = mainGameObject.GetComponent<IBaseInteractive>();
            if (interactiveObj == null)
            {
                // search IBaseInteractive in references
                var interactiveReference = mainGameObject.GetComponent<BaseInteractiveReference>();
                if (interactiveReference != null)
                {
                    interactiveObj = interactiveReference.GetInteractive();
                }
            }
            return interactiveObj;
        }

        /// <summary>
        /// Returns true whenever an interactive was found, even if Use refused, so the caller does
        /// not try pickup on it. A refusal shows the missing-skills log text.
        /// </summary>
        bool TryUseObject(GameObject obj)
        {
            var interactiveObj = GetInteractiveObject(obj);
            if (interactiveObj != null)
            {
                CurrentUsableObject = interactiveObj;
                bool result = interactiveObj.Use(_player);
                CurrentUsableObject = null;
                if (!result)
                    _player.PlayerUiController.ShowLogText(Localization.Get("ui-dont_have_skills_to_use"));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true for any world item, even when the inventory rejects it. The item leaves the
        /// world only after AddItem succeeds: first through the spawn pool and, if that returns
        /// false, through WorldObjectsCreator.
        /// </summary>
        bool TryGetObject(GameObject obj)
        {
            var wItem = obj.GetComponent<WorldItem>();
            if (wItem != null)
            {
                var itemHolder = wItem.ItemHolder;
                if (_player.InventoryController.PlayerInventory.AddItem(itemHolder))
                {
                    // Fills the localized template with the amount and the localized item name
                    // joined by a space.
                    string txt = string.Format(Localization.Get("item_added_to_inventory"), itemHolder.Amount + " " + Localization.Get(itemHolder.Item.LocalizedName));
                    _player.PlayerUiController.ShowLogText(txt);
                    if (NearWorldItem == wItem)
                    {
                        NearWorldItem = null;
                    }

                    // Remove
                    bool itemRemoved = _gameManager.LevelManager.SpawnPoolController.RemoveWorldItemFromPlacer(wItem);
                    if (!itemRemoved)
                        _gameManager.LevelManager.WorldObjectsCreator.RemoveWorldItem(wItem);
                }
                return true;
            }
            return false;
        }

        public void CheckRaycastTimer(float deltaTime)
        {
            // Runs about once per second. The label is cleared first, then each matching component
            // overwrites it in turn. So an InventoryBox name beats a WorldItem name, which beats a
            // ResourceProducer type. A miss also clears the label. With no main camera, the timer
            // keeps counting down and the check retries the next frame.
            if (_raycastTimer < 0 && Camera.main != null)
            {
                Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0.0f));
                RaycastHit Hit;
                if (RaycastIgnorePlayer(ray, out Hit, USE_OBJECT_DISTANCE))
                {
                    if (Hit.collider != null)
                    {
                        _player.PlayerUiController.SetCenterInfoText(string.Empty);

                        var resProd = Hit.collider.gameObject.GetComponent<ResourceProducer>();
                        if (resProd != null)
                        {
                            _player.PlayerUiController.SetCenterInfoText(resProd.ProducerType.ToString());
                        }

                        var wItem = Hit.collider.gameObject.GetComponent<WorldItem>();
                        if (wItem != null)
                        {
                            // Falls back to the raw ItemType when the item has no localized name.
                            _player.PlayerUiController.SetCenterInfoText(!string.IsNullOrEmpty(wItem.ItemHolder.Item.LocalizedName) ? Localization.Get(wItem.ItemHolder.Item.LocalizedName) : wItem.ItemType);
                        }

                        var invBox = Hit.collider.gameObject.GetComponent<Models.InventoryBox>();
                        if (invBox != null)
                        {
                            _player.PlayerUiController.SetCenterInfoText(invBox.Name);
                        }
                    }
                    else
                    {
                        _player.PlayerUiController.SetCenterInfoText(string.Empty);
                    }
                }
                else
                {
                    _player.PlayerUiController.SetCenterInfoText(string.Empty);
                }
                _raycastTimer = 1.0f;
            }
            else
            {
                _raycastTimer -= deltaTime;
            }
        }

        public void UpdateNoConstructionZone(float timeDelta)
        {
            // Only each zone collider's axis-aligned bounds are tested, so the covered area is the
            // box around the collider, not its exact shape. CanBuild stays false until the first
            // check.
            _constructionZoneCheckTimer -= timeDelta;
            if (_constructionZoneCheckTimer <= 0)
            {
                _constructionZoneCheckTimer = 3;
                foreach (var zoneCollider in _noConstructionZoneColliders)
                {
                    // The first zone containing the player disables building and returns. CanBuild
                    // becomes true only when no zone contains the position.
                    if (zoneCollider.bounds.Contains(_player.CachedTransform.position))
                    {
                        CanBuild = false;
                        _player.PlayerUiController.EnableNoConstructionMarker(true);
                        return;
                    }
                }
                CanBuild = true;
                _player.PlayerUiController.EnableNoConstructionMarker(false);
            }
        }

        private void UpdateGetItemButton()
        {
            // Tolerates calls before LinkPlayerUi. Passes null when no item with a holder is near.
            if (_player != null && _player.PlayerUiController != null)
            {
                _player.PlayerUiController.UpdateGetItemButton(NearWorldItem != null && NearWorldItem.ItemHolder != null ? NearWorldItem.ItemHolder.Item : null);
            }
        }

        /// <summary>
        /// CarController must be set before this runs. The player is parented to the seat with a
        /// zeroed local pose, and its CharacterController stays off while seated.
        /// </summary>
        public void EnterCar()
        {
            _player.transform.parent = _player.WorldInteractionController.CarController.PlayerPlaceInCar.transform;
            _player.transform.localPosition = Vector3.zero;
            _player.transform.localRotation = Quaternion.identity;
            _player.PlayerMovementController.CameraPivot.localRotation = Quaternion.identity;
            _player.PlayerMovementController.CharacterController.enabled = false;
            _player.PlayerEquipmentController.SetCarHands();
        }

        /// <summary>
        /// Rotation is reset after unparenting, so it becomes identity in world space. Clearing
        /// CarController means a later SetUnderwaterMode(true) does not exit again.
        /// </summary>
        public void ExitCar()
        {
            _player.transform.parent = null;
            _player.transform.position = _player.WorldInteractionController.CarController.ExitPoint.transform.position;
            _player.transform.localRotation = Quaternion.identity;
            _player.PlayerMovementController.CameraPivot.localRotation = Quaternion.identity;
            _player.PlayerMovementController.CharacterController.enabled = true;
            _player.WorldInteractionController.CarController = null;
            _player.PlayerEquipmentController.BackToPreviousItem();
        }

        /// <summary>
        /// The looping underwater sound changes only when the state flips, so repeated calls do not
        /// restart it. Going under always leaves any car first and switches equipment to underwater
        /// mode. Surfacing changes only the flag and the sound.
        /// </summary>
        public void SetUnderwaterMode(bool underWater)
        {
            if(underWater != _player.PlayerStatsController.IsUnderWater) {
                if (underWater)
                    _gameManager.SoundManager.PlayGameFx("underwater_sounds", 0.1f, 1.0f, true);
                else
                    _gameManager.SoundManager.StopGameFx("underwater_sounds");
            }
            _player.PlayerStatsController.IsUnderWater = underWater;
            if (underWater)
            {
                if (_player.WorldInteractionController.CarController != null)
                {
                    ExitCar();
                }
                _player.PlayerEquipmentController.UnderwaterOn();
            }
        }

        /// <summary>
        /// Same pickup and removal order as TryGetObject. NearWorldItem is kept when the inventory
        /// refuses the item.
        /// </summary>
        public void GetItemFromGroundButtonClicked()
        {
            if (NearWorldItem != null)
            {
                var itemHolder = NearWorldItem.ItemHolder;
                if (_player.InventoryController.PlayerInventory.AddItem(itemHolder))
                {
                    _player.PlayerUiController.ShowItemAddedText(itemHolder);
                    // Remove
                    bool itemRemoved = _gameManager.LevelManager.SpawnPoolController.RemoveWorldItemFromPlacer(NearWorldItem);
                    if (!itemRemoved)
                        _gameManager.LevelManager.WorldObjectsCreator.RemoveWorldItem(NearWorldItem);
                    NearWorldItem = null;
                }
            }
        }

        /// <summary>
        /// An animal is adopted only in auto-aim mode, with none already chosen, within 8 units.
        /// UpdateAutoAim releases it beyond 10 units or once it is dead, so an animal at 9 units
        /// stays targeted but is not newly chosen.
        /// </summary>
        public void UpdateNearAnimal(float sqrDistance, BasicLifeForm animal)
        {
            if (AutoAimMode && NearAnimal == null)
            {
                // animal in 8 meters distance (distance is squared)
                if (sqrDistance < 8 * 8)
                {
                    NearAnimal = animal;
                }
            }
        }

        public void UpdateAutoAim()
        {
            if (AutoAimMode && NearAnimal != null)
            {
                if (NearAnimal.SqrDistanceToPlayer > 10 * 10 || NearAnimal.Behaviour.CurrentState is BaseDeadState)
                {
                    NearAnimal = null;
                }
            }
        }

        /// <summary>
        /// The use-button step runs last, so a tap acts on state refreshed earlier in the same
        /// frame.
        /// </summary>
        public void ManualUpdate(float deltaTime)
        {
            UpdateAutoAim();
            UpdateGetItem();
            UpdateNoConstructionZone(deltaTime);
            CheckRaycastTimer(deltaTime);
            UpdateUseButton(deltaTime);
        }

        /// <summary>
        /// While the button is held, press time accumulates and fills the button; past 1 s the long
        /// tap fires once and the pressed flag is cleared. Once not pressed, a press shorter than 1
        /// s counts as a tap. Held 0.4 s then released gives one UseButtonClicked. Held 1.2 s gives
        /// one OnLongTap, and the next frame only resets the timer.
        /// </summary>
        void UpdateUseButton(float deltaTime)
        {
            if (_useButtonPressed)
            {
                _useButtonPressTime += deltaTime;
                _player.PlayerUiController.GameScreenView.ActionButtons.UseButton.FillSprite.fillAmount = _useButtonPressTime / UseButtonPressTreshold;
                if (_useButtonPressTime > UseButtonPressTreshold)
                {
                    OnLongTap();
                    _player.PlayerUiController.GameScreenView.ActionButtons.UseButton.FillSprite.fillAmount = 0;
                    _useButtonPressed = false;
                }
            }
            else
            {
                if (_useButtonPressTime > 0)
                {
                    if (_useButtonPressTime < UseButtonPressTreshold)
                    {
                        UseButtonClicked();
                    }
                    _player.PlayerUiController.GameScreenView.ActionButtons.UseButton.FillSprite.fillAmount = 0;
                    _useButtonPressTime = 0;
                }
            }
        }

        /// <summary>
        /// A held movable object is placed first. Otherwise the center ray prefers
        /// ILongTapInteractive. Only without one is an IMoveable grabbed, and only when its Grab
        /// returns true.
        /// </summary>
        void OnLongTap()
        {
            // if we have moveable object, so place it
            if (_currentMoveableObj != null)
            {
                _currentMoveableObj.Place();
                _currentMoveableObj = null;
                return;
            }

            Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0.0f));
            RaycastHit Hit;
            if (RaycastIgnorePlayer(ray, out Hit, USE_OBJECT_DISTANCE))
            {
                if (Hit.collider != null)
                {
                    _player.PlayerUiController.SetCenterInfoText(string.Empty);
                    var ilt = Hit.collider.gameObject.GetComponent<ILongTapInteractive>();
                    if (ilt != null)
                    {
                        ilt.ByLongTapUse();
                    }
                    else
                    {
                        GameObject taken = Hit.collider.gameObject;
                        IMoveable imb = Hit.collider.gameObject.GetComponent<IMoveable>();
                        if (imb != null)
                        {
                            if (imb.Grab(_player))
                            {
                                _currentMoveableObj = imb;
                                _player.PlayerEquipmentController.GrabItem(taken);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only records the state. UpdateUseButton decides between tap and long tap on later ticks.
        /// </summary>
        public void ChangeUseButtonState(bool isPressed)
        {
            _useButtonPressed = isPressed;
        }
    }
}
