/*
 * Construction object types; only one member, Default, is declared.
 */
namespace Assets.Scripts.Models.Items
{
    public enum ConstructionObjectType
    {
        Default
    }
}
