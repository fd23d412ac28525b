/*
 * Owns the NGUI root, the interface camera, the loader screen and at most one opened screen view;
 * dialogs and panels are created as children of that screen. Initialize must run before anything
 * else. It takes the first UIRoot, finds the child controllers, picks a manual UI height from the
 * aspect ratio, caps the frame rate and shows the loader. InitializeMainMenu or InitializeGameMenu
 * then picks the main camera and opens the first screen. While a level is initialized, Update
 * locks player movement whenever the screen requests it or any dialog is open. Dialog close events
 * remove the dialog from that count.
 */
namespace Assets.Scripts.Controllers
{
    using System;
    using System.Collections.Generic;

    using Assets.Scripts.Controllers.Characters.PlayerControllers;
    using Assets.Scripts.UI.LoadingUi;
    using Assets.Scripts.UI.UiBaseControllers;
    using Assets.Scripts.UI.UiHelpScripts;

    using UnityEngine;

    /// <summary>
    /// Contain logic display modules
    /// and manage screens
    /// </summary>
    public class DisplayManager : MonoBehaviour
    {
        #region root objects fields
        /// <summary>
        /// Taken from UIRoot.list[0] in Initialize; the methods below also index list[0] directly.
        /// </summary>
        public UIRoot UIRoot { get; private set; }

        public UICamera InterfaceCamera { get; private set; }

        /// <summary>
        /// Set by InitializeMainMenu and InitializeGameMenu, and writable from outside.
        /// </summary>
        public Camera CurrentMainCamera { get; set; }
        #endregion

        #region Controllers fields
        /// <summary>
        /// Public, but Initialize overwrites it with the LoaderScreen found under the UI root.
        /// </summary>
        public LoaderScreen LoaderScreen;

        public BackgroundCameraSelector CameraSelector;

        /// <summary>
        /// Found under the UI root in Initialize; it stays null if no such component is found
        /// there.
        /// </summary>
        public FullScreenTextController FullScreenText { get; private set; }

        #endregion

        #region Info fields

        private GameManager _gameManager;
        /// <summary>
        /// The only screen tracked. ShowScreenView replaces it; Update, dialogs and panels all read
        /// it.
        /// </summary>
        private UiBaseScreenView _openedScreenView;
        #endregion

        #region Private methods

        #region Initialize

        /// <summary>
        /// Initialize managers
        /// </summary>
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;

            // At least one UIRoot must exist, or indexing list[0] throws. GetComponentInChildren
            // searches active objects only, so an inactive loader, camera or text controller is
            // returned as null.
            UIRoot = UIRoot.list[0];
            LoaderScreen = UIRoot.gameObject.GetComponentInChildren<LoaderScreen>();
            InterfaceCamera = UIRoot.gameObject.GetComponentInChildren<UICamera>();
            FullScreenText = UIRoot.gameObject.GetComponentInChildren<FullScreenTextController>();

            // The UI height is set before the loader is initialized and shown.
            InitDefaults();

            // Initializers
            LoaderScreen.Initialize();

            //show loader
            LoaderScreen.Show();
        }

        public void InitializeMainMenu()
        {
            CameraSelector = FindObjectOfType<BackgroundCameraSelector>();
            // The first camera in the selector's list becomes the main camera.
            CurrentMainCamera = CameraSelector.Cameras[0].GetComponent<Camera>();
            //открыть главное меню
            ShowScreenView("MainMenuScreen");
        }

        public void InitializeGameMenu()
        {
            // The level's player must already exist, because its camera becomes the main camera.
            CurrentMainCamera = _gameManager.LevelManager.Player.PlayerCameraFxController.PlayerCamera;
            //открыть пользовательский интерфейс
            ShowScreenView("GamePlayScreen");
        }

        private void InitDefaults()
        {
            // The float cast avoids integer division. For example, 2048x1536 gives 1.333, so the
            // height is 1536; 2560x1600 gives 1.6, so 1180; 1920x1080 gives 1.778, so 1080. A
            // ratio of 1.2 or less leaves manualHeight unchanged.
            float aspectRatio = (float)Screen.width / Screen.height;

            if (aspectRatio > 1.2f && aspectRatio < 1.45f)
            {
                UIRoot.list[0].manualHeight = 1536;
            }
            else if (aspectRatio >= 1.45f && aspectRatio < 1.5f)
            {
                UIRoot.list[0].manualHeight = 1280;
            }
            else if (aspectRatio >= 1.5f && aspectRatio < 1.64f)
            {
                UIRoot.list[0].manualHeight = 1180;
            }
            else if (aspectRatio >= 1.64f)
            {
                UIRoot.list[0].manualHeight = 1080;
            }

            //target FPS
            Application.targetFrameRate = 30;
        }
        #endregion

        private void Update()
        {
            // Movement locking is managed only in this state; in other states the player's lock is
            // left as it was.
            if (_gameManager.CurrentGameState == GameState.LevelInitialized)
            {
                if (_openedScreenView != null)
                {
                    _openedScreenView.OnUpdate(Time.deltaTime);

                    // The lock is reasserted every frame. A dialog opened over an unlocked screen
                    // keeps movement locked until OnDialogClosed removes it from
                    // OpenedDialogViews.
                    if (_openedScreenView.LockMovement || _openedScreenView.OpenedDialogViews.Count > 0)
                    {
                        _gameManager.LevelManager.Player.LockMovement(true);
                    }
                    else
                    {
                        _gameManager.LevelManager.Player.LockMovement(false);
                    }
                }
                else
                {
                    // With no screen open, movement is always unlocked.
                    _gameManager.LevelManager.Player.LockMovement(false);
                }
            }
        }
        #endregion

        #region Screen views

        public UiBaseScreenView ShowScreenView(string viewPrefabName, Dictionary<string, object> showParams = null)
        {
            // The previous screen is closed before the new one is created.
            if (_openedScreenView != null)
            {
                _openedScreenView.Close();
            }

            GameObject screenViewObject = GameResourcesManager.AddChildFromReference(UIRoot.list[0].gameObject, viewPrefabName);
            UiBaseScreenView screenViewController = screenViewObject.GetComponent<UiBaseScreenView>();
            // Assigned before Init, so anything Init triggers through this manager already sees
            // the new screen as current.
            _openedScreenView = screenViewController;
            screenViewController.Init(_gameManager, showParams);
            return screenViewController;
        }

        public UiBaseScreenView GetCurrentScreenView()
        {
            return _openedScreenView;
        }

        public void ShowCurrentScreenView()
        {
            if (_openedScreenView != null)
            {
                _openedScreenView.Show();
            }
            else
            {
                Debug.LogWarning("No current ScreenView to show!");
            }
        }

        public void HideCurrentScreenView()
        {
            if (_openedScreenView != null)
            {
                _openedScreenView.Hide();
            }
            else
            {
                Debug.LogWarning("No current ScreenView to hide!");
            }
        }

        public void SetScreenViewMode(string screenViewMode)
        {
            if (_openedScreenView != null)
            {
                _openedScreenView.SetScreenMode(screenViewMode);
            }
            else
            {
                Debug.LogWarning("No current ScreenView to change mode!");
            }
        }
        #endregion

        #region dialog windows
        /// <summary>
        /// Dialogs require an opened screen; without one the method returns null, so callers must
        /// check the result.
        /// </summary>
        public UiBaseDialogView ShowDialogView(string viewPrefabName, Dictionary<string, object> showParams = null)
        {
            if (_openedScreenView != null)
            {
                GameObject screenViewObject = GameResourcesManager.AddChildFromReference(_openedScreenView.DialogsRoot, viewPrefabName);
                UiBaseDialogView dialogViewController = screenViewObject.GetComponent<UiBaseDialogView>();
                dialogViewController.Init(_gameManager, showParams);
                // Adding the dialog to OpenedDialogViews is what makes Update lock movement; the
                // OnCloseAction subscription removes it again.
                this._openedScreenView.OpenedDialogViews.Add(dialogViewController);
                dialogViewController.OnCloseAction += OnDialogClosed;
                return dialogViewController;
            }

            return null;
        }

        /// <summary>
        /// Looks only in the current screen. If the screen was replaced after the dialog opened,
        /// the dialog is not found and only a warning is logged.
        /// </summary>
        private void OnDialogClosed(UiBaseView dialogView)
        {
            if (_openedScreenView.OpenedDialogViews.Contains(dialogView))
            {
                _openedScreenView.OpenedDialogViews.Remove(dialogView);
            }
            else
            {
                Debug.LogWarning("Dialog window closed and missing in current ScreenView");
            }
        }
        #endregion

        #region panel views
        /// <summary>
        /// Panels are not recorded anywhere, so unlike dialogs they have no effect on the movement
        /// lock.
        /// </summary>
        public UiBasePanelView ShowPanelView(string viewPrefabName, Dictionary<string, object> showParams = null)
        {
            if (_openedScreenView != null)
            {
                GameObject screenViewObject = GameResourcesManager.AddChildFromReference(_openedScreenView.PanelsRoot, viewPrefabName);
                UiBasePanelView panelViewController = screenViewObject.GetComponent<UiBasePanelView>();
                panelViewController.Init(_gameManager, showParams);
                return panelViewController;
            }

            return null;
        }
        #endregion
    }
}
