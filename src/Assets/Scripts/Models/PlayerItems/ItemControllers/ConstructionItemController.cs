/*
 * Places building pieces. On selection it turns on construction mode and spawns a preview of the
 * item's TemplatePrefab as HandsController.InstantiatedWeapon. Each ManualUpdate moves that
 * preview to where the piece would go, and AttackClicked builds the real piece there and uses up
 * one item. ItemConstruction pieces snap to terrain (Default type only) or to a matching
 * ConstructionPartPlacer. ItemConstructionCustom pieces snap only to a matching
 * ConstructionCustomPartPlacer. The two RaycastWhileNotFound methods find a placer by casting
 * repeatedly and switching off, for a moment, the placer colliders that block the ray without
 * matching.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers {
    public class ConstructionItemController : BaseItemController {
        /// <summary>
        /// Kept within [-1, 1]. Plus and Minus step by 0.2, so from 0.8 a Plus gives 1.0, and a
        /// further Plus stays at 1.
        /// </summary>
        public float ConstructionHeightMod {
            get { return _constructionHeightMod; }
            set {
                _constructionHeightMod = value;
                if (_constructionHeightMod < -1) _constructionHeightMod = -1;
                if (_constructionHeightMod > 1) _constructionHeightMod = 1;
            }
        }

        float _constructionHeightMod;
        /// <summary>
        /// Y rotation in degrees for both the preview and the placed piece. It grows by 90 per
        /// rotate click and never wraps (0, 90, 180, 270, 360, ...).
        /// </summary>
        float _constructionAngle;
        /// <summary>
        /// Parent for all placed pieces; fetched once, on the first selection.
        /// </summary>
        GameObject _constructionsRoot;

        /// <summary>
        /// Rotation and height are reset on every selection. If the item is neither construction
        /// type, no preview is created, and the update loop returns at once.
        /// </summary>
        protected override void OnItemWasSelected(ItemHolder itemHolder) {
            if (_constructionsRoot == null) {
                _constructionsRoot = GameManager.LevelManager.ConstructionManager.GetConstructionsRoot();
            }

            GameManager.LevelManager.ConstructionManager.SetConstructionMode(true);
            _constructionAngle = 0;
            ConstructionHeightMod = 0;
            if (itemHolder.Item is ItemConstruction) {
                HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReference((itemHolder.Item as ItemConstruction).TemplatePrefab);
                GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Construction");
            }

            if (itemHolder.Item is ItemConstructionCustom) {
                HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReference((itemHolder.Item as ItemConstructionCustom).TemplatePrefab);
                GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Simple");
            }
        }

        /// <summary>
        /// Only leaves construction mode. The preview is already destroyed by ClearHands in
        /// DisableController, which runs before this hook.
        /// </summary>
        protected override void OnControllerDisable() {
            GameManager.LevelManager.ConstructionManager.SetConstructionMode(false);
        }

        public override void PlusClicked() {
            ConstructionHeightMod += 0.2f;
        }

        public override void MinusClicked() {
            ConstructionHeightMod -= 0.2f;
        }

        public override void RotateClicked() {
            RotateConstructionItem();
        }

        void RotateConstructionItem() {
            _constructionAngle += 90;
            UpdateConstructionRotation(HandsController.InstantiatedWeapon.transform);
        }

        /// <summary>
        /// Maximum reach of every placement raycast, in world units.
        /// </summary>
        const float RAYCAST_DISTANCE = 10f;

        public override void ManualUpdate(float deltaTime) {
            CheckConstructionTemplateUpdate();
        }

        /// <summary>
        /// Decision order: terrain for Default pieces, then a matching part placer, then a matching
        /// custom placer for custom items. If none applies, the preview hangs at the player's carry
        /// point.
        /// </summary>
        void CheckConstructionTemplateUpdate() {
            if (HandsController.InstantiatedWeapon == null) return;
            var constructionTransform = HandsController.InstantiatedWeapon.transform;

            if (SelectedItem.Item as ItemConstruction != null) {
                var constructionItem = SelectedItem.Item as ItemConstruction;

                // Casts from Camera.main's screen center, not from the cached PlayerCamera.
                var ray = Camera.main.ViewportPointToRay(new Vector3(0.5f,0.5f,0));

                RaycastHit hitInfo;
                if (Player.WorldInteractionController.RaycastIgnorePlayer(ray, out hitInfo, RAYCAST_DISTANCE)) {
                    // Terrain snap example: local y 3.7 floors to 3, plus 2 gives 5, and a height
                    // mod of 0.4 gives 5.4. Rotation is left as it was in this branch.
                    if (hitInfo.collider is TerrainCollider && constructionItem.ConstructionType == ConstructionObjectType.Default) {
                        constructionTransform.position = hitInfo.point;
                        var localPosition = constructionTransform.localPosition;
                        localPosition.y = Mathf.FloorToInt(localPosition.y);
                        localPosition.y += 2f;
                        localPosition.y += ConstructionHeightMod;
                        constructionTransform.localPosition = localPosition;
                        return;
                    }
                }

                // Also reached when terrain is hit by a piece that is not Default; the placer
                // search then stops at the terrain, returns null, and the preview falls back to
                // the carry point.
                var constructionPlacer = RaycastWhileNotFoundConstructionPlacer(ray, RAYCAST_DISTANCE, constructionItem.ConstructionType);
                if (constructionPlacer != null) {
                    constructionTransform.position = constructionPlacer.transform.position;
                    constructionTransform.rotation = constructionPlacer.transform.rotation;

                    // Takes the placer's rotation, then replaces its local y angle with the
                    // player's chosen angle.
                    var eulerAngles = constructionTransform.localEulerAngles;
                    eulerAngles.y = _constructionAngle;
                    constructionTransform.localEulerAngles = eulerAngles;
                    return;
                }
            }

            if (SelectedItem.Item as ItemConstructionCustom != null) {
                var constructionCustomItem = SelectedItem.Item as ItemConstructionCustom;
                var ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                var constructionCustomPlacer = RaycastWhileNotFoundConstructionCustomPlacer(ray, RAYCAST_DISTANCE, constructionCustomItem.ConstructionType);
                if (constructionCustomPlacer != null) {
                    constructionTransform.position = constructionCustomPlacer.transform.position;
                    constructionTransform.rotation = constructionCustomPlacer.transform.rotation;

                    return;
                }
            }

            // Fallback when nothing snapped, or when the item is neither construction type.
            constructionTransform.position = Player.WorldInteractionController.CarryObjectPoint.transform.position;
        }

        /// <summary>
        /// Called by RotateClicked so the turn shows at once; the update loop also reapplies the
        /// angle on placer snaps.
        /// </summary>
        void UpdateConstructionRotation(Transform constructionTransform) {
            var eulerAngles = constructionTransform.localEulerAngles;
            eulerAngles.y = _constructionAngle;
            constructionTransform.localEulerAngles = eulerAngles;
        }


        /// <summary>
        /// CanBuild is checked first. The branches then follow the same order as
        /// CheckConstructionTemplateUpdate, so the piece lands where the preview was. Each
        /// successful path uses up one item and returns; if nothing matches, the click does
        /// nothing.
        /// </summary>
        public override void AttackClicked() {
            if (!Player.WorldInteractionController.CanBuild) {
                Player.PlayerUiController.ShowLogText(Localization.Get("ui-you_cant_build_here"));
                return;
            }

            if (SelectedItem.Item as ItemConstruction != null) {
                var constructionItem = (SelectedItem.Item as ItemConstruction);

                var ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

                RaycastHit hitInfo;
                if (Player.WorldInteractionController.RaycastIgnorePlayer(ray, out hitInfo, RAYCAST_DISTANCE)) {
                    if (hitInfo.collider is TerrainCollider) {
                        if (constructionItem.ConstructionType == ConstructionObjectType.Default) {
                            // A terrain-placed piece copies the preview's world position and local
                            // rotation and is created under _constructionsRoot.
                            var instantiatedWeapon = HandsController.InstantiatedWeapon.transform;
                            Vector3 position = instantiatedWeapon.position;
                            Quaternion rotation = instantiatedWeapon.localRotation;
                            var constructionManager = Player.GameManager.LevelManager.ConstructionManager;

                            var constructionGameObject = GameResourcesManager.InstantiateFromReferenceGlobal(constructionItem.Prefab, _constructionsRoot, position, Vector3.one, rotation);

                            var constructionObj = constructionGameObject.GetComponent<ConstructionObject>();
                            constructionObj.Init(constructionManager, constructionItem, string.Empty);

                            constructionManager.PlaceObject(constructionObj);
                            // If this was the last item, ReduceItemAmount switches the player to
                            // empty hands.
                            ReduceItemAmount(1);
                            return;
                        }
                    }
                }

                var constructionPlacer = RaycastWhileNotFoundConstructionPlacer(ray, RAYCAST_DISTANCE, constructionItem.ConstructionType);
                if (constructionPlacer != null) {
                    // Created under the placer with zero offset, so it takes the placer's pose. It
                    // is then moved under the construction root; setting transform.parent keeps
                    // the world pose.
                    var constructionGameObject = GameResourcesManager.InstantiateFromReferenceLocal(constructionItem.Prefab, constructionPlacer.gameObject, Vector3.zero, Vector3.one, Quaternion.identity);

                    constructionGameObject.transform.parent = _constructionsRoot.transform;

                    // The y angle is set after the reparenting, so it is relative to the
                    // construction root.
                    var eulerAngles = constructionGameObject.transform.localEulerAngles;
                    eulerAngles.y = _constructionAngle;
                    constructionGameObject.transform.localEulerAngles = eulerAngles;

                    var constructionManager = Player.GameManager.LevelManager.ConstructionManager;

                    var constructionObj = constructionGameObject.GetComponent<ConstructionObject>();
                    constructionObj.Init(constructionManager, constructionItem, string.Empty);

                    // Links the piece to the placer's main object and records it there through
                    // Place, before the construction manager registers it.
                    constructionObj.Parent = constructionPlacer.MainObject;
                    constructionPlacer.MainObject.Place(constructionObj, constructionPlacer);
                    constructionManager.PlaceObject(constructionObj);
                    ReduceItemAmount(1);
                    return;
                }
            }

            if (SelectedItem.Item as ItemConstructionCustom != null) {
                var constructionCustomItem = (SelectedItem.Item as ItemConstructionCustom);

                var ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                var constructionCustomPlacer = RaycastWhileNotFoundConstructionCustomPlacer(ray, RAYCAST_DISTANCE, constructionCustomItem.ConstructionType);
                if (constructionCustomPlacer != null) {
                    // Custom pieces are not instantiated in this method; placement is handed to
                    // the placer's MainObject.
                    constructionCustomPlacer.MainObject.PlaceCustomObject(constructionCustomItem, constructionCustomPlacer);
                    ReduceItemAmount(1);
                }
            }
        }

        /// <summary>
        /// Casts the same ray up to maxIterations times. Hitting terrain, missing, or hitting a
        /// collider with no placer returns null. A placer that accepts constructionType is
        /// returned. A non-matching part placer, or any custom placer, has its collider switched
        /// off and the cast repeats past it. Every exit path switches those colliders back on.
        /// Example: placer A of the wrong type is disabled, the next cast hits a matching placer B,
        /// A is re-enabled, and B is returned.
        /// </summary>
        public ConstructionPartPlacer RaycastWhileNotFoundConstructionPlacer(Ray ray, float dist, ConstructionObjectType constructionType, int maxIterations = 4) {
            var it = maxIterations;
            RaycastHit hitInfo;

            var disabledColliders = new List<Collider>();

            while (it > 0) {
                if (Player.WorldInteractionController.RaycastIgnorePlayer(ray, out hitInfo, dist)) {
                    if (hitInfo.collider is TerrainCollider) {
                        foreach (var col in disabledColliders) {
                            col.enabled = true;
                        }
                        return null;
                    }

                    var constructionPlacer = hitInfo.collider.gameObject.GetComponent<ConstructionPartPlacer>();
                    if (constructionPlacer != null) {
                        if (constructionPlacer.ConnectableObjects.Contains(constructionType)) {
                            foreach (var col in disabledColliders) {
                                col.enabled = true;
                            }
                            return constructionPlacer;
                        }
                        // Switched off so the next cast goes through this placer to whatever lies
                        // behind it.
                        disabledColliders.Add(hitInfo.collider);
                        hitInfo.collider.enabled = false;
                    }
                    else {
                        // Custom placers never match here and are always cast through.
                        var constructionCustomPlacer = hitInfo.collider.gameObject.GetComponent<ConstructionCustomPartPlacer>();
                        if (constructionCustomPlacer != null) {
                            disabledColliders.Add(hitInfo.collider);
                            hitInfo.collider.enabled = false;
                        }
                        else {
                            foreach (var col in disabledColliders) {
                                col.enabled = true;
                            }
                            return null;
                        }
                    }
                }
                else {
                    foreach (var col in disabledColliders) {
                        col.enabled = true;
                    }
                    return null;
                }

                // After maxIterations non-matching placers in a row (4 by default), the search
                // gives up with null.
                it--;
            }

            foreach (var col in disabledColliders) {
                col.enabled = true;
            }

            return null;
        }

        /// <summary>
        /// Mirror of RaycastWhileNotFoundConstructionPlacer for custom pieces: it matches against
        /// ConnectableCustomObjects and casts through ordinary part placers instead.
        /// </summary>
        public ConstructionCustomPartPlacer RaycastWhileNotFoundConstructionCustomPlacer(Ray ray, float dist, ConstructionCustomType constructionCustomType, int maxIterations = 4) {
            var it = maxIterations;
            RaycastHit hitInfo;

            var disabledColliders = new List<Collider>();

            while (it > 0) {
                if (Player.WorldInteractionController.RaycastIgnorePlayer(ray, out hitInfo, dist)) {
                    if (hitInfo.collider is TerrainCollider) {
                        foreach (var col in disabledColliders) {
                            col.enabled = true;
                        }
                        return null;
                    }

                    var constructionCustomPlacer = hitInfo.collider.gameObject.GetComponent<ConstructionCustomPartPlacer>();
                    if (constructionCustomPlacer != null) {
                        if (constructionCustomPlacer.ConnectableCustomObjects.Contains(constructionCustomType)) {
                            foreach (var col in disabledColliders) {
                                col.enabled = true;
                            }
                            return constructionCustomPlacer;
                        }
                        disabledColliders.Add(hitInfo.collider);
                        hitInfo.collider.enabled = false;
                    }
                    else {
                        var constructionPlacer = hitInfo.collider.gameObject.GetComponent<ConstructionPartPlacer>();
                        if (constructionPlacer != null) {
                            disabledColliders.Add(hitInfo.collider);
                            hitInfo.collider.enabled = false;
                        }
                        else {
                            foreach (var col in disabledColliders) {
                                col.enabled = true;
                            }
                            return null;
                        }
                    }
                }
                else {
                    foreach (var col in disabledColliders) {
                        col.enabled = true;
                    }
                    return null;
                }

                it--;
            }

            foreach (var col in disabledColliders) {
                col.enabled = true;
            }

            return null;
        }
    }
}
