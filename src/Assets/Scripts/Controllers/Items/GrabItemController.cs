/*
 * Carries an existing world object picked up by the player and sets it down again. SetGrabbedItem
 * makes the object the hands' instantiated object, attaches a GroundPlacementRuntimePlaceSelector
 * to it and disables its collider while it is carried. AttackClicked reverses these steps, asks
 * the world interaction controller to place the object, and switches to empty hands. Rotate and
 * grid clicks are forwarded to the selector.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary> Logic of grabbed object </summary>
    public class GrabItemController : BaseItemController
    {
        private GroundPlacementRuntimePlaceSelector _groundPlacementRuntimePlaceSelector;
        private Collider _grabbedItemCollider;
        /// <summary>
        /// Grid mode is remembered across grabs and applied to each new selector; it starts on.
        /// </summary>
        private bool _gridModeState = true;

        public GrabItemController() {}

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();

            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Groundplaced");
        }

        public override void AttackClicked()
        {
            base.AttackClicked();

            // The object goes back to the world, so the hands drop their reference to it.
            HandsController.InstantiatedWeapon = null;

            if (_groundPlacementRuntimePlaceSelector != null)
            {
                // Only the added selector component is destroyed, not the carried object.
                MonoBehaviour.Destroy(_groundPlacementRuntimePlaceSelector);
            }

            if (_grabbedItemCollider != null)
            {
                _grabbedItemCollider.enabled = true;
                _grabbedItemCollider = null;
            }

            var playerWorldInteractionController = GameManager.LevelManager.Player.WorldInteractionController;
            if (playerWorldInteractionController != null)
            {
                playerWorldInteractionController.PlaceMoveableObject();
            }
            Player.PlayerEquipmentController.SetEmptyHands();
        }

        public void SetGrabbedItem(Transform grabbedTransform)
        {
            HandsController.InstantiatedWeapon = grabbedTransform.gameObject;

            _grabbedItemCollider = grabbedTransform.GetComponent<Collider>();

            _groundPlacementRuntimePlaceSelector = HandsController.InstantiatedWeapon.AddComponent<GroundPlacementRuntimePlaceSelector>();
            // Vertical distance from the pivot down to the bottom of the collider bounds. Example:
            // pivot y 2, bounds centre y 2.5 and height 1 give 2 - 2.5 + 0.5 = 0, meaning the
            // pivot sits at the bottom.
            _groundPlacementRuntimePlaceSelector.ObjectHeight = grabbedTransform.position.y - _grabbedItemCollider.bounds.center.y + (_grabbedItemCollider.bounds.size.y / 2f);
            _groundPlacementRuntimePlaceSelector.Init(Player);
            _groundPlacementRuntimePlaceSelector.SetGridMode(_gridModeState);

            if (_grabbedItemCollider != null)
            {
                _grabbedItemCollider.enabled = false;
            }
        }

        public override void RotateClicked()
        {
            base.RotateClicked();

            if (_groundPlacementRuntimePlaceSelector != null)
            {
                // Passes 15 to RotateTemplate on each click.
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
    }
}
