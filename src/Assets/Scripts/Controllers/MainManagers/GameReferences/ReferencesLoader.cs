/*
 * Logs the player in to the game server, then fills the references manager from bundled resources,
 * a cached zip or a server download. LoadReferences starts the login, and WaitForReadyToPlay polls
 * for readiness while updating the loader screen. LoadReferencesWhenReadyToPlay then either loads
 * development data at once or runs LoadReferencesCoroutine. That coroutine reconciles the versions
 * stored in PlayerPrefs with the cached zip, waits on RefLoadStatus and loads the result.
 * Initialize must run first.
 */
using System.Collections;
using Assets.Scripts.Network;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.GameReferences
{
    /// <summary>
    /// Загрузчик справочников игры
    /// </summary>
    public class ReferencesLoader : MonoBehaviour
	{
		/// <summary>
		/// Обработчик на загрузку справочников
		/// </summary>
		public System.Action OnReferencesLoaded;

		/// <summary>
		/// Статус загрузки справочника
		/// </summary>
		public RefLoadStatus RefLoadStatus;

		private GameManager _gameManager;

		/// <summary>
		/// Указать менеджер игры для работы
		/// </summary>
		/// <param name="gameManager"></param>
		public void Initialize(GameManager gameManager)
		{
			_gameManager = gameManager;
		}

		/// <summary>
		/// Загрузить справочники игры
		/// </summary>
		public void LoadReferences()
		{
			var networkService = _gameManager.GameServerApi;
            string savedUserData = networkService.LocalUserData;

            // Without saved user data a default user is registered and ReadyToPlay is set at once;
            // with saved data the user is rebuilt and only logged in, so readiness is polled
            // below.
            if (string.IsNullOrEmpty(savedUserData))
			{
				Debug.Log("Local user data NOT found...");
				networkService.CreateDefaultUserModel();
				networkService.SignUpAndLogin(networkService.User.UserName, networkService.User.Password);
				networkService.ReadyToPlay = true;
            }
			else
			{
				Debug.Log("Local user data found...");
				networkService.User = new Assets.Scripts.Network.Models.ParseUser(savedUserData);
				Debug.Log("Created user from local data...");
				networkService.LogIn(networkService.User.UserName,networkService.User.Password,string.Empty);
            }
            Debug.Log($"READY_TO_PLAY = {networkService.ReadyToPlay}");
			StartCoroutine(WaitForReadyToPlay());
		}

		/// <summary>
		/// Подождать пока будут готовы к работе запросы на сервер
		/// </summary>
		/// <returns></returns>
		private IEnumerator WaitForReadyToPlay()
		{
			Debug.Log("WAIT ReadyToPlay?");
			var networkService = _gameManager.GameServerApi;
			// Polls every 0.2 s for about 10 s; fill is 1 - timeout/10, e.g. 0.02 at 9.8 s left.
			// Between 7 and 5 s left a second label is shown, and below 5 s the bar is not
			// updated.
			float timeout = 10;
			float initialTimeOut = timeout;
			while (timeout>0 && !networkService.ReadyToPlay)
			{
				yield return new WaitForSeconds(0.2f);
				if (timeout > 7) {
                    _gameManager.DisplayManager.LoaderScreen.SetProgressBarFillAmount(1 - timeout / initialTimeOut, "connection_to_server");
                }
                else if (timeout > 5)
                {
                    _gameManager.DisplayManager.LoaderScreen.SetProgressBarFillAmount(1 - timeout / initialTimeOut, "planting_trees");
                }
                timeout -= 0.2f;
			}

			// Both outcomes go on to load references; a timeout only changes what is logged.
			if (networkService.ReadyToPlay)
			{
                _gameManager.DisplayManager.LoaderScreen.SetProgressBarFillAmount(0.5f, "awaking_animals"); //Start of fill to 1 (not 0)
				Debug.Log($"WAIT FINISHED READY_TO_PLAY = {networkService.ReadyToPlay}");
				LoadReferencesWhenReadyToPlay();
			}
			else
			{
				Debug.LogWarning("READY TO PLAY TIMEOUT!");
				LoadReferencesWhenReadyToPlay();
			}
		}

		/// <summary>
		/// Загрузить справочники после того, как все данные ачитаны
		/// </summary>
		private void LoadReferencesWhenReadyToPlay()
		{
			// In development mode the manager loads the bundled files and returns true, so the
			// callback fires at once and no download is attempted.
			var localLoaded = _gameManager.ReferencesManager.LoadReferencesDevMode();
			if (localLoaded)
			{
				if (OnReferencesLoaded != null)
				{
					OnReferencesLoaded();
				}
			}
			else
			{
				StartCoroutine(LoadReferencesCoroutine());
			}
		}
		
		/// <summary>
		/// Корутина для работы со справочниками
		/// </summary>
		/// <returns></returns>
		private IEnumerator LoadReferencesCoroutine()
		{
			Debug.Log("START LoadReferencesCoroutine");
			int localRefVersion = -1000;
			var refManager = _gameManager.ReferencesManager;

			var networkService = _gameManager.GameServerApi;

			//для того чтоб при выходе новой версии заново загружать refs
			if (PlayerPrefs.HasKey("BuildVersion"))
			{
				int localBuildVersion = PlayerPrefs.GetInt("BuildVersion");
				int recentBuildVersion = refManager.BuildVersion;
				// A stored build number that differs from BuildVersion makes the cached zip
				// obsolete: it is deleted and the stored reference version is reset to -1000.
				if (localBuildVersion != recentBuildVersion)
				{
					Debug.Log($"LocalBuildVer != RecentBuildVer ({localBuildVersion} != {recentBuildVersion})");
					System.IO.File.Delete(refManager.LocalRefsPath);
					localRefVersion = -1000;
					if (PlayerPrefs.HasKey("ReferenceVersion"))
					{
						PlayerPrefs.SetInt("ReferenceVersion", -1000);
					}
				}
				else
				{
					Debug.Log($"LocalBuildVer == RecentBuildVer ({localBuildVersion} == {recentBuildVersion})");
				}
			}

			// A cached zip is used only when a version number is stored for it; otherwise the zip
			// is deleted and localRefVersion stays -1000.
			if (System.IO.File.Exists(_gameManager.ReferencesManager.LocalRefsPath))
			{
				if (PlayerPrefs.HasKey("ReferenceVersion"))
				{
					localRefVersion = PlayerPrefs.GetInt("ReferenceVersion");
				}
				else
				{
					Debug.Log("DeleteFile because ReferenceVersion Not Found");
					System.IO.File.Delete(refManager.LocalRefsPath);
					localRefVersion = -1000;
				}
			}
			Debug.Log($"Check local ReferenceVersion = {localRefVersion}");

			// This class only sets RefLoadStatus to None and Abort, so the waits below depend on
			// the LoadReferences call, which receives this loader, updating the public field.
			RefLoadStatus = RefLoadStatus.None;
			refManager.RemoteRefVersion = -1000;
			Debug.Log($"RefLoadStatus{RefLoadStatus}");

			if (networkService.User.IsLoggedIn)
			{
				Debug.Log("User is LoggedIn, then try load refs from server");
				networkService.LoadReferences(localRefVersion, _gameManager, this);
            }
			else {
				Debug.Log("User is NOT LoggedIn, LoadReferencesDevMode");
				refManager.LoadReferencesDevMode(true);
				if (OnReferencesLoaded != null)
				{
					OnReferencesLoaded();
				}
				Debug.Log("STOP LoadReferencesCoroutine");
				yield break;
			}

            // Waits up to 3 s in 0.5 s steps while the status is LoadingRefsInfo; any other status
            // ends this wait at once.
            float timeout = 3;

			//ждать пока данные о справочниках не инициализируются
			while (timeout>0 && RefLoadStatus == RefLoadStatus.LoadingRefsInfo)
			{
				yield return new WaitForSeconds(0.5f);
				timeout -= 0.5f;
				Debug.Log($"WAIT LoadingRefsInfo timeout = {timeout}");
			}
			
			//ждать пока справочник будет загружен в рабочую папку - или обновить refVersion
			if (RefLoadStatus != RefLoadStatus.RefsFileWritten)
			{
				// Waits up to 20 s (40 checks) until the file is written or loading fails.
				timeout = 20;

				while (RefLoadStatus != RefLoadStatus.RefsFileWritten
					   && RefLoadStatus != RefLoadStatus.RefsLoadFailed
					   && timeout > 0)
				{
					yield return new WaitForSeconds(0.5f);
					timeout -= 0.5f;
					Debug.Log($"WAIT RefsFileWritten timeout = {timeout}");
				}

				if (RefLoadStatus == RefLoadStatus.RefsFileWritten)
				{
					//если справочник есть и его нужно обновлять - то сохранить новую версию
					Debug.Log("Save RemoteRefsVersion to local after zip was written");
					PlayerPrefs.SetInt("ReferenceVersion", refManager.RemoteRefVersion);
				}
				else if (RefLoadStatus == RefLoadStatus.RefsFileLoaded)
				{
					//добавляем обновление версии справочников в конец потока выполнения
					//запись файла должна быть завершена к тому моменту пока выполнится строчка после цикла while
					//т.к. запись асинхронная, может не хватить времени до выполнения этой строки
					while (RefLoadStatus != RefLoadStatus.RefsFileWritten)
					{
						// A loaded file is awaited frame by frame with no timeout until it is
						// written, and only then is the remote version stored.
						yield return new WaitForEndOfFrame();
						Debug.Log("WAIT fileWritten?");
					}
					Debug.Log("STOP fileWritten!");
					Debug.Log($"SET local ReferenceVersion = {refManager.RemoteRefVersion}");
					PlayerPrefs.SetInt("ReferenceVersion", refManager.RemoteRefVersion);
				}
				else
				{
					// Any other status, including a timeout, becomes Abort, so the final step
					// falls back to local or bundled data.
					RefLoadStatus = RefLoadStatus.Abort;
				}
			}
			else
			{
				Debug.Log("FileWritten!");
				Debug.Log($"SET local ReferenceVersion = {refManager.RemoteRefVersion}");
				PlayerPrefs.SetInt("ReferenceVersion", refManager.RemoteRefVersion);
			}
			
			// Example: local version 3 and a failed download give Abort, so version 3 is stored
			// and the cached zip is loaded. With -1000 and nothing written, bundled references are
			// forced instead.
			if (localRefVersion == -1000 && RefLoadStatus != RefLoadStatus.RefsFileWritten)
			{
				Debug.Log("locacl references NOT FOUND - load refs in dev mode...");
				refManager.LoadReferencesDevMode(true);
			} else {
				int refVersion = RefLoadStatus == RefLoadStatus.RefsFileWritten ? refManager.RemoteRefVersion : localRefVersion;
				Debug.Log($"SET local ReferenceVersion = {refVersion}");
				PlayerPrefs.SetInt("ReferenceVersion", refVersion);
				refManager.LoadLocalReferences();
			}

			if (OnReferencesLoaded != null)
			{
				OnReferencesLoaded();
			}
		}
	}
}
