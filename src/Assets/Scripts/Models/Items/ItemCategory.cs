/*
 * None comes first, so it is the value of an unset category.
 */
namespace Assets.Scripts.Models.Items
{
    public enum ItemCategory
    {
        None,
        Seeds,
        FluidCans
    }
}
