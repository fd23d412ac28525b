/*
 * Lets the player hold a construction plan as a template building, slide it across the terrain
 * under the screen centre, and commit it as a construction site. Selecting the plan spawns the
 * building prefab in template state and stores it both in _currentBuilding and as the hands'
 * instantiated object. ManualUpdate moves it each tick. AttackClicked hands it to the base
 * buildings manager and drops both references, so the hands no longer own it.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.BaseBuildings;
using Assets.Scripts.Models.BaseBuildingModels;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary> Logic of planning construction item </summary>
    public class ConstructionPlanItemController : BaseItemController
    {
        /// <summary>
        /// Plan item being held; its BaseBuilding value keys the building model lookup.
        /// </summary>
        private ItemConstructionPlan _constructionItemModel;
        private BaseBuildingModel _currentBuildingModel;
        private BaseBuilding _currentBuilding;
        /// <summary>
        /// Last terrain point hit; the template stays here while the ray hits nothing or hits
        /// something other than terrain.
        /// </summary>
        private Vector3 _lastGlobalPos;

        GameObject _constructionsRoot;

        public ConstructionPlanItemController() {}

        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            // The root is fetched once and reused for every later template.
            if (_constructionsRoot == null)
            {
                _constructionsRoot = GameManager.LevelManager.ConstructionManager.GetConstructionsRoot();
            }

            // Whatever the hands held before is destroyed, so only the new template remains.
            if (HandsController.InstantiatedWeapon != null)
            {
                MonoBehaviour.Destroy(HandsController.InstantiatedWeapon);
            }

            _constructionItemModel = itemHolder.Item as ItemConstructionPlan;
            _currentBuildingModel = ModelsManager.ModelsData.BaseBuildingModels[_constructionItemModel.BaseBuilding];

            HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReference(_currentBuildingModel.BuildingPrefab, _constructionsRoot);
            _currentBuilding = HandsController.InstantiatedWeapon.GetComponent<BaseBuilding>();
            _currentBuilding.Initialize(GameManager, _currentBuildingModel);
            _currentBuilding.SwitchToTemplateState();
        }

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();

            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Construction");
        }

        protected override void OnControllerDisable() {}

        public override void ManualUpdate(float deltaTime)
        {
            if (_currentBuilding != null)
            {
                Ray ray = PlayerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
                RaycastHit hit;
                // Ray from the viewport centre, limited to 10 units, ignoring the player's own
                // colliders.
                if (Player.WorldInteractionController.RaycastIgnorePlayer(ray, out hit, 10f))
                {
                    // Only terrain hits move the template, so pointing at rocks or buildings
                    // leaves it where it was.
                    var terrainCollider = hit.collider.gameObject.GetComponent<TerrainCollider>();
                    if (terrainCollider != null)
                    {
                        _lastGlobalPos = hit.point;
                        _lastGlobalPos.y += 0f;
                        HandsController.InstantiatedWeapon.transform.position = _lastGlobalPos;
                    }
                }
            }
        }

        public override void AttackClicked()
        {
            if (!Player.WorldInteractionController.CanBuild)
            {
                Player.PlayerUiController.ShowLogText(Localization.Get("ui-you_cant_build_here"));
                return;
            }

            // Null after a successful placement until the plan is selected again, so repeated
            // clicks do nothing.
            if (_currentBuilding != null)
            {
                _currentBuilding.SwitchToConstructionState();
                GameManager.LevelManager.BaseBuildingsManager.AddBuilding(_currentBuilding);
                // Clearing both references stops ManualUpdate from moving the placed building and
                // stops the next OnItemWasSelected from destroying it.
                _currentBuilding = null;
                HandsController.InstantiatedWeapon = null;
                // Each placement consumes one plan.
                ReduceItemAmount(1);
            }
        }
    }
}
