/*
 * Confirmation dialog that runs the OnConfirm callback, if one is set, when Yes is clicked, then
 * closes.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi.MainMenuDialogs
{
	public class UiConfirmDialogView : UiWarningDialogView
	{
		// Unity references
		public GameObject YesButton;

		public Action OnConfirm;

		protected override void OnInitialize()
		{
			base.OnInitialize();
			// Plain assignment replaces any earlier click handler on YesButton.
			UIEventListener.Get(YesButton).onClick = YesButtonClicked;
		}

		private void YesButtonClicked(GameObject go)
		{
			if (OnConfirm != null)
			{
				OnConfirm();
			}
			Close();
		}
	}
}
