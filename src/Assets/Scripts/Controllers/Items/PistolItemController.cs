/*
 * Pistol variant of the firearm controller: it names its in-hand object "gun" and, on reload,
 * plays the reload animation and passes 1.5 to the gun's ReloadWeapon.
 */
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary> Logic of pistol item </summary>
    public class PistolItemController : FireWeaponController
    {
        public PistolItemController() {}

        protected override void OnItemWasSelected(Controllers.World.Base.ItemHolder itemHolder)
        {
            base.OnItemWasSelected(itemHolder);

            HandsController.InstantiatedWeapon.name = "gun";
        }

        public override void ReloadClicked()
        {
            base.ReloadClicked();

            HandsController.SetAnimation(HandsAnimationType.Reload);
            GunController.ReloadWeapon(1.5f);
        }
    }
}
