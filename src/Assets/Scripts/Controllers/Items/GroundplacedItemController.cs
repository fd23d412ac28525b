/*
 * Places ground-placed items. Selecting one spawns its template prefab under the carry point and
 * sets up the template's own GroundPlacementRuntimePlaceSelector with the remembered grid mode.
 * Attacking creates the world object at the template's pose when the selector allows it, and
 * consumes one item. Farming items are excluded, and items without a template prefab get no
 * selector.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary> Logic of ground placed item </summary>
    public class GroundplacedItemController : BaseItemController
    {
        private GroundPlacementRuntimePlaceSelector _groundPlacementRuntimePlaceSelector;
        /// <summary>
        /// Kept between selections, so grid mode persists when an item is selected again.
        /// </summary>
        private bool _gridModeState = true;

        public GroundplacedItemController() {}

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();

            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Groundplaced");
        }

        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            var groundplacedItemModel = itemHolder.Item as ItemGroundPlaced;
            // Farming items are ground-placed items too, but they get no template here.
            if (!string.IsNullOrEmpty(groundplacedItemModel.TemplatePrefab) && !(groundplacedItemModel is ItemFarming))
            {
                HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReferenceScaleSaving(groundplacedItemModel.TemplatePrefab, 
                    Player.WorldInteractionController.CarryObjectPoint);
                // Unlike in the grab controller, the selector is expected to be on the prefab
                // already.
                _groundPlacementRuntimePlaceSelector = HandsController.InstantiatedWeapon.GetComponent<GroundPlacementRuntimePlaceSelector>();
                _groundPlacementRuntimePlaceSelector.Init(Player);
                _groundPlacementRuntimePlaceSelector.SetGridMode(_gridModeState);
            }
        }

        public override void AttackClicked()
        {
            base.AttackClicked();

            var groundplacedItemModel = SelectedItem.Item as ItemGroundPlaced;

            // Placement happens only where the selector's CanPlaceHere reports true.
            if (!string.IsNullOrEmpty(groundplacedItemModel.TemplatePrefab) && _groundPlacementRuntimePlaceSelector.CanPlaceHere())
            {
                CreateBaseGroundObject(groundplacedItemModel, _groundPlacementRuntimePlaceSelector.gameObject);
            }
        }

        public override void RotateClicked()
        {
            base.RotateClicked();

            if (_groundPlacementRuntimePlaceSelector != null)
            {
                // Passes 15 to RotateTemplate on every click.
                _groundPlacementRuntimePlaceSelector.RotateTemplate(15);
            }
        }

        public override void GridClicked(bool state)
        {
            base.GridClicked(state);

            _gridModeState = state;
            if (_groundPlacementRuntimePlaceSelector != null)
            {
                _groundPlacementRuntimePlaceSelector.SetGridMode(_gridModeState);
            }
        }

        private void CreateBaseGroundObject(ItemBase item, GameObject referenceObj)
        {
            GameManager.LevelManager.WorldObjectsCreator.CreateGroundPlacementObject(item as ItemGroundPlaced, 
                referenceObj.transform.position, 
                referenceObj.transform.rotation.eulerAngles);

            // One item is consumed per placement; the template stays in the hands.
            ReduceItemAmount(1);
        }
    }
}
