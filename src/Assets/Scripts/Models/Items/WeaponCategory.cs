/*
 * Weapon categories; None is first, so it is the zero value.
 */
namespace Assets.Scripts.Models.Items
{
    public enum WeaponCategory
    {
        None,
        Pistol,
        Rifle
    }
}
