/*
 * Places farming items: selecting one spawns its template prefab under the player's carry point
 * and initialises its FarmingPlacementController. Attacking creates the real farming object at the
 * template's position and rotation once that controller reports IsReady. Items without a template
 * prefab spawn nothing and cannot be placed.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary> Logic of farming item </summary>
    public class FarmingItemController : BaseItemController
    {
        public FarmingItemController() {}

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();

            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Simple");
        }

        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            var farmItemModel = itemHolder.Item as ItemFarming;
            // The cast yields null for non-farming items, which are skipped.
            if (farmItemModel != null && !string.IsNullOrEmpty(farmItemModel.TemplatePrefab))
            {
                HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReferenceScaleSaving(farmItemModel.TemplatePrefab,
                    Player.WorldInteractionController.CarryObjectPoint);
                HandsController.InstantiatedWeapon.GetComponent<FarmingPlacementController>().Init(Player);
            }
        }

        public override void AttackClicked()
        {
            base.AttackClicked();

            var farmItemModel = SelectedItem.Item as ItemFarming;
            if (farmItemModel != null &&
                !string.IsNullOrEmpty(farmItemModel.TemplatePrefab) &&
                HandsController.InstantiatedWeapon.GetComponent<FarmingPlacementController>().IsReady)
            {
                // The template object stays in the hands; only a new world object is created from
                // its pose.
                CreateFarmingGroundObject(farmItemModel, HandsController.InstantiatedWeapon);
            }
        }

        private void CreateFarmingGroundObject(ItemBase item, GameObject referenceObj)
        {
            GameManager.LevelManager.WorldObjectsCreator.CreateFarmingObject(item as ItemGroundPlaced, 
                referenceObj.transform.position, 
                referenceObj.transform.rotation.eulerAngles);

            // One item is consumed per placement.
            ReduceItemAmount(1);
        }
    }
}
