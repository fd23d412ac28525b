/*
 * Drives a held bow. On selection it caches the bow item and looks up its ammo as an arrow item.
 * On attack it checks the arrow count, plays the shot animation, and starts a BowAttack action
 * whose OnAttackTime event launches the arrow. LaunchArrow spawns a pooled arrow along the
 * camera's aim ray, removes one arrow from the inventory, and hides the arrow model on the hands
 * for a moment.
 */
using System.Collections;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions;
using Assets.Scripts.Models.Items.SpecialItems;
using Assets.Scripts.Models.PlayerItems.HandsControllers;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers {
    public class BowItemController : BaseItemController {
        ItemArrow _arrowItem;
        ItemBow _bowItem;
        protected override void OnControllerEnable() {
            base.OnControllerEnable();
            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Simple");
        }

        protected override void OnItemWasSelected(Controllers.World.Base.ItemHolder itemHolder) {
            HandsController.SetAnimation(HandsAnimationType.Idle);
            _bowItem = SelectedItem.Item as ItemBow;
            // The bow's Ammo name is used both for this pool lookup and for the inventory count
            // and removal below.
            _arrowItem = FactoryManager.ItemBasePool.GetItem(_bowItem.Ammo) as ItemArrow;
        }

        public override void AttackClicked() {
            // check ammo
            var amount = Player.InventoryController.PlayerInventory.GetAmountResourceByName( _bowItem.Ammo);
            // Only a count of exactly zero blocks the shot. The arrow itself is removed later,
            // when the action raises OnAttackTime.
            if (amount == 0) {
                Player.PlayerUiController.ShowLogText(Localization.Get("no_arrows"));
                return;
            }
            
            base.AttackClicked();
            HandsController.SetAnimation(HandsAnimationType.Attack);
    
            Player.CurrentPlayerAction = new BowAttack();
            Player.CurrentPlayerAction.Init();
            (Player.CurrentPlayerAction as BowAttack).OnAttackTime += OnAttack;
        }

        void OnAttack() {
            StartCoroutine(LaunchArrow());
        }

        IEnumerator LaunchArrow() {
            GameManager.SoundManager.PlayGameFxForced(_bowItem.ShotSound);
            var bowHands = HandsController as BowHandsController;
            bowHands.ArrowObject.SetActive(false);
            var instantiatedArrow = GameManager.LevelManager.ArrowsPool.CreateArrow(_arrowItem);
            
            // Aims a little above screen center (viewport y 0.55) and starts the arrow 2 units
            // from the player's position along the aim direction.
            var hitRay = PlayerCamera.ViewportPointToRay(new Vector3(0.5F, 0.55F, 0));
            instantiatedArrow.transform.position = Player.transform.position + hitRay.direction.normalized*2;
            instantiatedArrow.Init(100,hitRay.direction);
            Player.InventoryController.PlayerInventory.RemoveAmountResourceByName(_bowItem.Ammo, 1);
            // Flags the bag and refreshes the quick slots so the lower arrow count is shown.
            Player.InventoryController.PlayerInventory.BagInventory.ChangedAndNeedsRefresh = true;
            Player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();
            // The arrow model on the hands stays hidden for 0.2 seconds, then reappears.
            yield return new WaitForSeconds(0.2f);
            bowHands.ArrowObject.SetActive(true);
        }
    }
}
