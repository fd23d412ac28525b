/*
 * Steps through a list of tutorial pages, keeping the page at CurrentState active. Next advances
 * one page, or on the last page closes the dialog and resets the index. Back moves one page back
 * and does nothing on the first.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.UiBaseControllers;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class TutorialHUDPanel : UiBaseDialogView
    {
        public GameObject NextButton;
        public GameObject BackButton;

        public int CurrentState;
        public List<GameObject> States;

        protected override void OnInitialize()
        {
            // Handlers are assigned with = rather than +=, so a repeated initialization replaces
            // them instead of stacking them.
            UIEventListener.Get(NextButton).onClick = OnNextClicked;
            UIEventListener.Get(BackButton).onClick = OnBackClicked;
            EnableState();
        }

        private void OnNextClicked(GameObject go)
        {
            // On the last page, Next closes instead of advancing. E.g. with 3 pages, pressing Next
            // at index 2 closes the dialog and sets the index to 0.
            if (CurrentState == States.Count - 1)
            {
                Close();
                CurrentState = 0;
                return;
            }

            if (CurrentState < States.Count)
            {
                DisableState();
                CurrentState++;
                EnableState();
            }
        }

        private void OnBackClicked(GameObject go)
        {
            if (CurrentState > 0)
            {
                DisableState();
                CurrentState--;
                EnableState();
            }
        }

        private void EnableState()
        {
            // Guards against a null or empty list, so a panel with no pages does not throw.
            if (States != null && States.Count > 0)
            {
                States[CurrentState].SetActive(true);
            }
        }

        private void DisableState()
        {
            if (States != null && States.Count > 0)
            {
                States[CurrentState].SetActive(false);
            }
        }
    }
}
