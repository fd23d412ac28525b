/*
 * Keeps a HUD label in step with the player's money and opens the in-game shop dialog from a
 * button. The label is filled once at initialize and again on each OnMoneyChanged event. OnDestroy
 * removes that subscription so the event stops pointing at a destroyed view.
 */
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiMoneyAmountHudView : UiBaseWidget
    {
        // Unity references
        public GameObject OpenShopButton;
        public UILabel MoneyAmountLabel;

        protected override void OnInitialize()
        {
	        GameManager.GameMoney.OnMoneyChanged += OnMoneyChanged;
            MoneyAmountLabel.text = GameManager.GameMoney.GetMoneyAmount().ToString();
            UIEventListener.Get(OpenShopButton).onClick += OnOpenShopClicked;
        }

        private void OnMoneyChanged(int newAmount)
        {
            MoneyAmountLabel.text = newAmount.ToString();
        }

        private void OnOpenShopClicked(GameObject go)
        {
            GameManager.DisplayManager.ShowDialogView("IngameShopDialogView", null);
        }
        /// <summary>
        /// Unsubscribing is skipped when GameManager is already null.
        /// </summary>
        private void OnDestroy()
        {
	        if (GameManager != null)
			{
				GameManager.GameMoney.OnMoneyChanged -= OnMoneyChanged;
			}
        }
    }
}
