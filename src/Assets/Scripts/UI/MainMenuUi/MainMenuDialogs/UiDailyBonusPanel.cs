/*
 * Daily bonus dialog. On initialize it pairs each bonus panel with the bonus model at the same
 * index and wires the claim button of the bonus in the Now state. Claiming marks that bonus taken,
 * records its day in PlayerPrefs, credits the gift and closes after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers.GiveawaySystem;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi.MainMenuDialogs
{
    public class UiDailyBonusPanel : UiBaseDialogView
    {
        protected override void OnInitialize()
        {
            UIEventListener.Get(ExitButton).onClick = ExitClicked;
			_bonuses = GameManager.DataManager.GiveawayManager.DailyBonusesModels;
            // The models list needs at least as many entries as BonusPanels. If several bonuses
            // are Now, the last one wins; if none is, no claim button is wired.
            for (int i = 0; i < BonusPanels.Length; i++)
			{
				BonusPanels[i].Init(_bonuses[i]);
				if (_bonuses[i].State == DailyBonusState.Now)
				{
					_currentGetBonusButton = BonusPanels[i].GetBonusButton;
					_currentBonusId = i;
				}
			}
			if (_currentGetBonusButton != null)
			{
			    UIEventListener.Get(_currentGetBonusButton).onClick = GetBonus;
			}
        }

		private void GetBonus(GameObject go)
		{
			DailyBonusModel bonus = _bonuses[_currentBonusId];
			DailyBonusController controller = BonusPanels[_currentBonusId];
			controller.StartGetBonusAnimation();
			bonus.State = DailyBonusState.Taked;
			// Claimed days are kept as one pipe-separated string. For example, "1|2" becomes
			// "1|2|3" after claiming day 3.
			if (PlayerPrefs.HasKey("TakedDailyBonus"))
			{
				string val = PlayerPrefs.GetString("TakedDailyBonus");
				PlayerPrefs.SetString("TakedDailyBonus", val + "|" + bonus.Day);
			}
			else
			{
				PlayerPrefs.SetString("TakedDailyBonus", bonus.Day.ToString());
			}
			GameManager.ShopManager.InAppController.AddCaps(bonus.Gift);
			GameManager.DataManager.GiveawayManager.DailyBonusAvailable = false;
			// The coroutine is started by name with a 1.2 s argument, so Close follows 1.2 s after
			// the claim animation starts.
			StartCoroutine("HideWithDelay",1.2f);
		}

		private IEnumerator HideWithDelay(float delay)
		{
			yield return new WaitForSeconds(delay);
			Close();
		}

		private void ExitClicked(GameObject go)
		{
			Close();
		}

		public GameObject ExitButton;

		public DailyBonusController[] BonusPanels;

		private List<DailyBonusModel> _bonuses;

		private GameObject _currentGetBonusButton;

		private int _currentBonusId;
    }
}
