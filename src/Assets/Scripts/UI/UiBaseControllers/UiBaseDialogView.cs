/*
 * Base type for dialog views, adding nothing to the base view.
 */
namespace Assets.Scripts.UI.UiBaseControllers
{
    public class UiBaseDialogView : UiBaseView
    {
    }
}
