/*
 * Its only member, Default, is the zero value that ItemConstructionCustom keeps when parsing
 * fails.
 */
namespace Assets.Scripts.Models.Items
{
    public enum ConstructionCustomType
    {
        Default
    }
}
