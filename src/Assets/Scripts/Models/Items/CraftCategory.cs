/*
 * Crafting categories; Common is first, so it is the zero value.
 */
namespace Assets.Scripts.Models.Items
{
    public enum CraftCategory
    {
        Common,
        Tools,
        Weapons,
        Resource,
        Decor
    }
}
