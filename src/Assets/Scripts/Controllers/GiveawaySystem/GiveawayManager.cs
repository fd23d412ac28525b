/*
 * Loads the daily bonus definitions from the DailyBonus reference when constructed.
 * CheckDailyBonus acts only when the time since first launch is between 1 and 5 days inclusive. It
 * then builds one model per definition, using the "TakenDailyBonus" PlayerPrefs string, and sets
 * DailyBonusAvailable. Outside that window nothing changes, and the flag keeps its earlier value
 * (false by default).
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Controllers.GiveawaySystem
{
public class GiveawayManager
{
	public List<DailyBonusModel> DailyBonusesModels;
	public bool DailyBonusAvailable;
	private GameManager _gameManager;

	private Dictionary<string, JSONObject> _bonusDict;

	public GiveawayManager(GameManager gameManager)
	{
		_gameManager = gameManager;
		var jsonObj = new JSONObject(_gameManager.ReferencesManager.GetReference(ReferencesNames.DailyBonus));
		_bonusDict = MyJsonHelper.ConvertToDictStringObject(jsonObj);
		DailyBonusesModels = new List<DailyBonusModel>();
	}

	public void CheckDailyBonus()
	{
		var timeFromFirstLaunch = ServerTimeManager.GetTimeSpanFromFirstLaunch();
		if (timeFromFirstLaunch != null && timeFromFirstLaunch >= TimeSpan.FromDays(1) &&
			timeFromFirstLaunch <= TimeSpan.FromDays(5))
		{
			var takedBonus = string.Empty;
			// With no saved key the string stays empty, so no day counts as taken.
			if (PlayerPrefs.HasKey("TakenDailyBonus"))
				takedBonus = PlayerPrefs.GetString("TakenDailyBonus");
			foreach (var keyValuePair in _bonusDict)
			{
				DailyBonusesModels.Add(new DailyBonusModel(keyValuePair.Value, timeFromFirstLaunch, takedBonus));
			}

			var anyTakedBonus = false;
			foreach (var dailyBonusModel in DailyBonusesModels)
			{
				if (dailyBonusModel.State == DailyBonusState.Taked)
				{
					anyTakedBonus = true;
					break;
				}
			}

			// Taked can only be assigned to the model whose day window holds the current time, so
			// this flag is true exactly when today's bonus has not been taken.
			DailyBonusAvailable = !anyTakedBonus;
		}
	}
}
}
