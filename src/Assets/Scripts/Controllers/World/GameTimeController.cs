/*
 * Runs an in-game clock in which one day lasts _fullCycleTime seconds of frame time. Each frame it
 * works out hours, minutes and temperature, and on each new day it updates month data and may
 * start rain. Initialize must run before ManualUpdate. It does not call UpdateDayData, so month
 * name and temperatures keep their defaults until a day change or AddRealTimeSeconds.
 */
using UnityEngine;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World.Wheather;
using Assets.Scripts.Models;
using Assets.Scripts.Models.GameWorldData;

namespace Assets.Scripts.Controllers.World
{
	public class GameTimeController : MonoBehaviour
	{
		public int Hours { get; private set; }
		public int Minutes { get; private set; }
		public int MonthDay { get; private set; }

		public string MonthName { get; private set; }

		public int CurrentTemp { get; private set; }

		private MonthData _currentMonthData;
		private float _fullCycleTime = 1200f;
		private float _currentCycleTime = 130f;
		private int _currentDay = 122;
		private int _daysInYear = 365;
		private float _dayTemp;
		private float _nightTemp;
		private GameManager _gameManager;

		public void Initialize(GameManager gameManager)
		{
			_gameManager = gameManager;
			_daysInYear = ModelsManager.ModelsData.GameWorldData.DaysInYear;
			ServerTimeManager.SetFirstLaunchTime();
		}

		/// <summary>
		/// IncTime reads Time.deltaTime itself rather than this argument.
		/// </summary>
		public void ManualUpdate(float deltaTime)
		{
			IncTime();
		}

		public float GetDayNightCycleSmoothPercent()
		{
			return _currentCycleTime / _fullCycleTime;
		}

		private void IncTime()
		{
			_currentCycleTime += Time.deltaTime;
			if (_currentCycleTime > _fullCycleTime)
			{
				_currentCycleTime -= _fullCycleTime;
				_currentDay++;
				if (_currentDay >= _daysInYear)
				{
					_currentDay = 0;
				}
				UpdateDayData();
			}
			// Example: a cycle time of 130 out of 1200 gives coeff of about 0.108. Hours is
			// floor(2.6) = 2 and Minutes is 156 - 120 = 36, so the clock reads 02:36.
			var coeff = _currentCycleTime / _fullCycleTime;
			Hours = Mathf.FloorToInt(coeff * 24);
			Minutes = Mathf.FloorToInt(coeff * 24 * 60) - Hours * 60;
			UpdateCurrentTemp();
		}

		public void UpdateDayData()
		{
			foreach (var monthData in ModelsManager.ModelsData.GameWorldData.MonthsData)
			{
				// Day ranges are inclusive and the loop does not stop at a match. With overlapping
				// months the last match wins, and each matching month may roll rain.
				if (monthData.StartDay <= _currentDay && monthData.EndDay >= _currentDay)
				{
					_currentMonthData = monthData;
					MonthDay = _currentDay - _currentMonthData.StartDay + 1;
					MonthName = monthData.Name;
					_dayTemp = monthData.DayTemp;
					_nightTemp = monthData.NightTemp;
					if (Random.Range(0.0f, 100.0f) < monthData.RainChance)
					{
						var rainEvent = new NormalRainWeatherEvent();
						rainEvent.Initialize(_gameManager, Random.Range(0.1f, 0.6f), Random.Range(30, 60), Random.Range(120, 240), Random.Range(30, 60));
						_gameManager.LevelManager.WorldController.WeatherManager.AddWeatherEvent(rainEvent);
					}
				}
			}
		}

		private void UpdateCurrentTemp()
		{
			// period is 0 at mid-cycle and 1 at both ends. The temperature is therefore the day
			// value in the middle of the cycle and the night value at its start and end.
			var period = Mathf.Abs((GetDayNightCycleSmoothPercent() - 0.5f) * 2);
			CurrentTemp = (int)Mathf.Lerp(_dayTemp, _nightTemp, period);
		}

		public float GetCurrentCycleTime()
		{
			return _currentCycleTime;
		}

		public int GetCurrentGameDay()
		{
			return _currentDay;
		}

		public void SetCurrentGameDay(int day)
		{
			_currentDay = day;
		}

		public void SetCurrentCycleTime(float time)
		{
			_currentCycleTime = time;
		}

		public void AddRealTimeSeconds(int seconds)
		{
			// Example: day 10, cycle 600 and 900 added seconds give 10 + 1500/1200 = 11.25, which
			// is day 11 with cycle time 300. The day wraps modulo the year length.
			var timeDay = _currentDay + (_currentCycleTime + seconds) / _fullCycleTime;
			_currentDay = Mathf.FloorToInt(timeDay) % _daysInYear;

			_currentCycleTime = _fullCycleTime * (timeDay % 1);
			UpdateDayData();
		}

		public float GetFullCycleTime()
		{
			return _fullCycleTime;
		}
	}
}
