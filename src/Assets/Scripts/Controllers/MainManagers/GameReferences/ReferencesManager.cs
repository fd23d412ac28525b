using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ionic.Zip;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.GameReferences
{
	/// <summary>
	/// Менеджер справочников игры
	/// </summary>
	public class ReferencesManager
	{
		/// <summary>
		/// Есть ли поход для дебаг-сохранения?
		/// </summary>
		public bool HaveSavedGameForDebug;

		/// <summary>
		/// Словарь для словесных имен справочников
		/// </summary>
		public readonly Dictionary<ReferencesNames, string> ReferenceName = new Dictionary<ReferencesNames, string>();
		
		/// <summary>
		/// Словарь для сохранения содержимого справочников
		/// </summary>
		public Dictionary<string, string> References = new Dictionary<string, string>();

		/// <summary>
		/// Путь к локальному справочнику
		/// </summary>
		public string LocalRefsPath { get; set; }

		/// <summary>
		/// Серверная версия справочника
		/// </summary>
		public int RemoteRefVersion;

		/// <summary>
		/// Версия билда игры для того, чтоб заново качать справочник при обновлении билда
		/// </summary>
		public int BuildVersion = 5;

		/// <summary>
		/// While this is true, LoadReferencesDevMode loads bundled references and returns true
		/// whatever argument is passed.
		/// </summary>
		private bool _developmentMode = true;

		private GameManager _gameManager;

		/// <summary>
		/// *Указать менеджер игры для работы
		/// </summary>
		/// <param name="gameManager"></param>
		public void Initialize(GameManager gameManager)
		{
			_gameManager = gameManager;
			
			// Dictionary.Add throws on duplicate keys, so Initialize must run only once per
			// instance.
			ReferenceName.Add(ReferencesNames.Paths, "Paths");
			ReferenceName.Add(ReferencesNames.MoneyShop, "MoneyShop");
			ReferenceName.Add(ReferencesNames.Items, "Items");
			ReferenceName.Add(ReferencesNames.PlayerInitialData, "PlayerInitialData");
			ReferenceName.Add(ReferencesNames.TestConfiguration, "TestConfiguration");
			ReferenceName.Add(ReferencesNames.ProducerTemplates, "ProducerTemplates");
			ReferenceName.Add(ReferencesNames.PlantsData, "PlantsData");
			ReferenceName.Add(ReferencesNames.GameSettingsPresets, "GameSettingsPresets");
			ReferenceName.Add(ReferencesNames.GameWorldTimeData, "WorldTimeData");
			ReferenceName.Add(ReferencesNames.DailyBonus, "DailyBonus");
			ReferenceName.Add(ReferencesNames.Animals, "Animals");
			ReferenceName.Add(ReferencesNames.BaseBuildings, "BaseBuildings");
			ReferenceName.Add(ReferencesNames.PlayerStats, "PlayerStats");
			// The flag is read only here, so setting it after Initialize does not register
			// SaveGameTest.
			if (HaveSavedGameForDebug)
			{
				ReferenceName.Add(ReferencesNames.SaveGameTest, "SaveGameTest");
			}

			// Cached download location. The loader deletes this file when the build version
			// changes.
			LocalRefsPath = Application.persistentDataPath + @"/refs.zip";
		}

		/// <summary>
		/// Загрузить справочники в режиме разработчика
		/// </summary>
		/// <param name="forceDevelopmentMode"></param>
		/// <returns></returns>
		public bool LoadReferencesDevMode(bool forceDevelopmentMode = false)
		{
			if (_developmentMode || forceDevelopmentMode)
			{
				LoadReferencesDevelopmentMode();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Загрузить локальные справочники игры из папки сохраннения данных
		/// </summary>
		public void LoadLocalReferences()
		{
			if (File.Exists(LocalRefsPath))
			{
				Debug.Log($"local references FOUND - load refs from local zip in  {LocalRefsPath}");

				// The entries are read into a new dictionary and swapped in only after the whole
				// archive is read. An exception leaves the previous References untouched.
				var refs = new Dictionary<string, string>();
				using (FileStream zippedFileStream = File.OpenRead(LocalRefsPath))
				{
					using (var zf = ZipFile.Read(zippedFileStream))
					{
						foreach (var ze in zf.Entries)
						{
							var memoryStream = new MemoryStream();
							ze.ExtractWithPassword(memoryStream, "REFS_ZIP_PASSWORD");
							// The key is the entry name up to its first dot, e.g. "Items.json"
							// becomes "Items". Two entries with the same key make Add throw.
							refs.Add(ze.FileName.Split('.')[0], Encoding.UTF8.GetString(memoryStream.ToArray()));
						}
					}
				}

				References = refs;
			}
			else
			{
				// A missing file is only logged, and References keeps its previous content.
				Debug.LogError($"When try load - local refs not found. File not exist: {LocalRefsPath}");
			}
		}

		/// <summary>
		/// Загрузка справочников в режиме разработчика
		/// </summary>
		private void LoadReferencesDevelopmentMode()
		{
			Debug.Log("Load references in DEV_MODE");
			foreach (var jsonName in ReferenceName.Values)
			{
				// The indexer overwrites entries by name. A missing resource makes Resources.Load
				// return null, and reading text then throws.
				References[jsonName] = Resources.Load<TextAsset>("References/" + jsonName).text;
			}
		}

		/// <summary>
		/// Получить справочник по имени
		/// </summary>
		/// <param name="name">Имя справочника</param>
		/// <returns></returns>
		public string GetReference(ReferencesNames name)
		{
			// A name never registered in Initialize throws KeyNotFoundException here, outside the
			// try. Only missing content is caught, and then null is returned.
			var jsonName = ReferenceName[name];

			try
			{
				return References[jsonName];
			}
			catch (KeyNotFoundException)
			{
				Debug.Log("Справочник не найден");
				return null;
			}
		}
	}
}
