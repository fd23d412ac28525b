/*
 * Base screen view holding panel and dialog roots, the list of opened dialogs and screen mode
 * state; subclasses supply the mode switching.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.UiBaseControllers
{
    public class UiBaseScreenView : UiBaseViewHideable
    {
        public GameObject PanelsRoot;
        public GameObject DialogsRoot;

        public List<UiBaseView> OpenedDialogViews = new List<UiBaseView>();

        public string ScreenMode { get; protected set; }
        public string PreviousScreenMode { get; protected set; }

        public bool LockMovement { get; protected set; }

        /// <summary>
        /// Does nothing here; screens react to modes only by overriding it.
        /// </summary>
        public virtual void SetScreenMode(string screenModeName)
        {

        }

        public virtual void SetScreenModeIfItsNotEqualsCurrent(string screenModeName)
        {

        }

        /// <summary>
        /// Re-applies PreviousScreenMode through the virtual SetScreenMode.
        /// </summary>
        public void SwitchToPreviousScreenMode()
        {
            SetScreenMode(PreviousScreenMode);
        }

        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            // Each opened dialog receives the same frame delta after the screen's own update.
            foreach (UiBaseView dialogView in OpenedDialogViews)
            {
                dialogView.OnUpdate(deltaTime);
            }
        }
    }
}
