/*
 * Lists the states a craft item's description view can be in.
 */
namespace Assets.Scripts.UI.GameUi.Craft
{
    public enum CraftDescriptionViewState
    {
        NoItemSelected,
        ReadyToCraft,
        CraftInProgress
    }
}
