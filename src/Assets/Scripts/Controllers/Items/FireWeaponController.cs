/*
 * Base behaviour for firearms; the pistol and rifle subclasses add reload timing. Selecting the
 * weapon spawns its in-hand prefab, binds its GunController, resolves the ammo item model and
 * reports magazine and reserve counts through OnAmmoChange. Shooting raycasts from the screen
 * centre, damages any IHitable it finds and pushes rigidbodies. ReloadClicked only plays a sound
 * here, and ReloadFinished moves rounds from the inventory into the selected item's AmmoAmount.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.CollisionControllers;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary> Logic of fire weapon item </summary>
    public class FireWeaponController : BaseItemController
    {
        /// <summary>
        /// Firearm model of the selected item; supplies prefab, sounds, range, ammo name and
        /// MaxAmmo.
        /// </summary>
        protected ItemFirearm WeaponItem;
        /// <summary>
        /// Ammo model looked up by the firearm's Ammo name; passed to Hit as the damage source.
        /// </summary>
        protected ItemAmmo AmmoItem;
        protected Controllers.WeaponControllers.GunController GunController;

        public FireWeaponController() {}

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();

            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Weapon");
        }

        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            // Reads SelectedItem rather than the itemHolder argument.
            WeaponItem = SelectedItem.Item as ItemFirearm;
            HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReferenceScaleSaving(WeaponItem.InHandPrefab, HandsController.WeaponPlacer);
            HandsController.SetAnimation(HandsAnimationType.Idle);

            GunController = HandsController.InstantiatedWeapon.GetComponent<Controllers.WeaponControllers.GunController>();
            GunController.Initialize(Player);

            AmmoItem = FactoryManager.ItemBasePool.GetItem(WeaponItem.Ammo) as ItemAmmo;

            // The event is raised only when something has subscribed.
            if (Player.PlayerEquipmentController.OnAmmoChange != null)
            {
                Player.PlayerEquipmentController.OnAmmoChange(WeaponItem, 
                    SelectedItem.AmmoAmount, 
                    Player.InventoryController.PlayerInventory.GetAmountResourceByName(WeaponItem.Ammo),
                    AmmoItem);
            }
        }

        public override void ReloadFinished()
        {
            base.ReloadFinished();

            // Example: MaxAmmo 12 with 4 loaded needs 8.
            var bulletsNeed = WeaponItem.MaxAmmo - SelectedItem.AmmoAmount;

            if (bulletsNeed == 0)
            {
                return;
            }

            var playerHasBullets = Player.InventoryController.PlayerInventory.GetAmountResourceByName(WeaponItem.Ammo);

            if (playerHasBullets == 0)
            {
                return;
            }

            // Example with 8 needed: holding 20 loads 8 and leaves 12, while holding 5 loads all
            // 5. Equal amounts take the else branch with the same result.
            if (bulletsNeed < playerHasBullets)
            {
                SelectedItem.AmmoAmount += bulletsNeed;
                Player.InventoryController.PlayerInventory.RemoveAmountResourceByName(WeaponItem.Ammo, bulletsNeed);
            }
            else
            {
                SelectedItem.AmmoAmount += playerHasBullets;
                Player.InventoryController.PlayerInventory.RemoveAmountResourceByName(WeaponItem.Ammo, playerHasBullets);
            }

            if (Player.PlayerEquipmentController.OnAmmoChange != null)
            {
                Player.PlayerEquipmentController.OnAmmoChange(WeaponItem,
                    SelectedItem.AmmoAmount,
                    Player.InventoryController.PlayerInventory.GetAmountResourceByName(WeaponItem.Ammo),
                    AmmoItem);
            }

            // Inventory and quick slots are marked for refresh because the reserve count changed.
            Player.InventoryController.PlayerInventory.BagInventory.ChangedAndNeedsRefresh = true;
            Player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();
        }

        public override void AttackClicked()
        {
            base.AttackClicked();

            var ammo = SelectedItem.AmmoAmount;
            // An empty magazine plays the empty sound and fires nothing.
            if (ammo == 0)
            {
                GameManager.SoundManager.PlayGameFxForced(WeaponItem.EmptySound);
                return;
            }

            HandsController.SetAnimation(HandsAnimationType.Attack);
            GameManager.SoundManager.PlayGameFxForced(WeaponItem.ShotSound);
            GunController.MakeShotEffect();

            Ray ray = PlayerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            RaycastHit hit;
            if (Player.WorldInteractionController.RaycastIgnorePlayer(ray, out hit, WeaponItem.ShootRange))
            {
                // The damage target is looked up on the hit collider first, then through its
                // HitableReference.
                var damageObj = hit.collider.gameObject.GetComponent<IHitable>();
                if (damageObj == null)
                {
                    var hitableReference = hit.collider.gameObject.GetComponent<HitableReference>();
                    if (hitableReference != null)
                    {
                        damageObj = hitableReference.HitableObject.GetComponent<IHitable>();
                    }
                }

                if (damageObj != null)
                {
                    damageObj.Hit(AmmoItem, 1.0f);
                }

                // Any hit rigidbody gets an impulse of 10 along the shot direction, whether or not
                // it took damage.
                var rigidBody = hit.collider.gameObject.GetComponent<Rigidbody>();
                if (rigidBody != null)
                {
                    rigidBody.AddForce(ray.direction.normalized * 10f, ForceMode.Impulse);
                }
            }

            // A round is spent on every shot, hit or miss.
            SelectedItem.AmmoAmount -= 1;

            if (Player.PlayerEquipmentController.OnAmmoChange != null)
            {
                Player.PlayerEquipmentController.OnAmmoChange(WeaponItem, 
                    SelectedItem.AmmoAmount, 
                    Player.InventoryController.PlayerInventory.GetAmountResourceByName(WeaponItem.Ammo),
                    AmmoItem);
            }
        }

        public override void ReloadClicked()
        {
            base.ReloadClicked();

            // Only the sound is played here; the subclasses start the reload animation and the
            // gun's reload.
            GameManager.SoundManager.PlayGameFx(WeaponItem.ReloadSound);
        }
    }
}
