/*
 * Levels of the help screen: category list, item list, one item.
 */
namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    public enum HelpScreenState
    {
        Categories,
        Items,
        SelectedItem
    }
}
