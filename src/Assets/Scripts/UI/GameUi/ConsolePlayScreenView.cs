/*
 * Dialog that shows and toggles the state of up to two objects linked to a console. Refresh must
 * be called with a console before either switch button is clicked, because both click handlers
 * read the stored console. Each switch click toggles the matching linked object and then rereads
 * both labels.
 */
using Assets.Scripts.Models;
using UnityEngine;

public class ConsolePlayScreenView : Assets.Scripts.UI.UiBaseControllers.UiBaseDialogView
{
    public GameObject CloseButton;
    public GameObject SwitchButton1;
    public GameObject SwitchButton2;
    public UILabel ActivatedObjectStateLabel1;
    public UILabel ActivatedObjectStateLabel2;
    private BaseConsole _baseConsole;

    protected override void OnInitialize()
    {
        UIEventListener.Get(CloseButton).onClick += CloseButtonClicked;
        UIEventListener.Get(SwitchButton1).onClick += SwitchButtonClicked;
        UIEventListener.Get(SwitchButton2).onClick += SwitchButtonClicked;
    }

    private void SwitchButtonClicked(GameObject go)
    {
        // SwitchButton1 maps to linked object index 0, and any other sender, in practice
        // SwitchButton2, maps to index 1.
        _baseConsole.SwitchActivatedObjectState(go == SwitchButton1 ? 0 : 1);
        UpdateActivatedObjectState();
    }

    private void CloseButtonClicked(GameObject go)
    {
        Close();
    }

    private void UpdateActivatedObjectState()
    {
        // A label is written only when its linked object exists, so with fewer than two linked
        // objects the second label keeps its previous text.
        if (_baseConsole.LinkedObjects.Length > 0)
        {
            ActivatedObjectStateLabel1.text = _baseConsole.LinkedObjects[0].ActivatedState ? "Open" : "Closed";
        }
        if (_baseConsole.LinkedObjects.Length > 1)
        {
            ActivatedObjectStateLabel2.text = _baseConsole.LinkedObjects[1].ActivatedState ? "Open" : "Closed";
        }
    }

    public void Refresh(BaseConsole baseConsole)
    {
        _baseConsole = baseConsole;
        UpdateActivatedObjectState();
    }
}
