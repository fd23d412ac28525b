/*
 * Rifle variant of the firearm controller; reloading plays the reload animation and passes 3 to
 * ReloadWeapon, twice the pistol's value.
 */
namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary> Logic of rifle item </summary>
    public class RifleItemController : FireWeaponController
    {
        public RifleItemController() {}

        public override void ReloadClicked()
        {
            base.ReloadClicked();

            HandsController.SetAnimation(HandsAnimationType.Reload);
            GunController.ReloadWeapon(3f);
        }
    }
}
