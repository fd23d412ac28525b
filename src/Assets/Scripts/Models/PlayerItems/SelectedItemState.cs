/*
 * Selected item states; only None is declared.
 */
namespace Assets.Scripts.Models.PlayerItems
{
    public enum SelectedItemState
    {
        None
    }
}
