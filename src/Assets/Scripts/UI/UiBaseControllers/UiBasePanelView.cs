/*
 * Base type for panels, which are hideable views with no extra behavior.
 */
namespace Assets.Scripts.UI.UiBaseControllers
{
    public class UiBasePanelView: UiBaseViewHideable
    {
    }
}
