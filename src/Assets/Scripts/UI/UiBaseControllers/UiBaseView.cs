/*
 * Base of every UI view: Init stores the game manager, player, show parameters and current screen,
 * then runs the subclass hook OnInitialize; Close notifies OnCloseAction, runs OnClose and
 * destroys the object. The hideable subtype adds Show and Hide, which toggle Root after running
 * their hooks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.UI.UiBaseControllers
{
    public class UiBaseView : MonoBehaviour
    {
        public GameObject Root;
        public Action<UiBaseView> OnCloseAction;

        protected GameManager GameManager;
        protected PlayerViewController Player;
        protected Dictionary<string, object> ShowParams;

        protected UiBaseScreenView CurrentScreen;

        protected bool Initialized;

        /// <summary>
        /// Fields are set before OnInitialize so overrides can already read GameManager, Player,
        /// ShowParams and CurrentScreen; Initialized turns true only after the hook returns.
        /// </summary>
        public void Init(GameManager gameManager, Dictionary<string, object> showParams = null)
        {
            GameManager = gameManager;
            Player = GameManager.LevelManager.Player;
            ShowParams = showParams;
            CurrentScreen = GameManager.DisplayManager.GetCurrentScreenView();
            
            OnInitialize();

            Initialized = true;
        }

        protected virtual void OnInitialize()
        {
        }

        /// <summary>
        /// The close callback and OnClose both run before Destroy, while the object still exists.
        /// </summary>
        public virtual void Close()
        {
            if (OnCloseAction != null)
            {
                OnCloseAction(this);
            }
            OnClose();
            Destroy(gameObject);
        }

        public virtual void OnClose()
        {
        }

        public virtual void OnUpdate(float deltaTime)
        {
        }
    }

    public class UiBaseViewHideable : UiBaseView
    {
        public virtual void Show()
        {
            OnShow();
            Root.SetActive(true);
        }

        public virtual void Hide()
        {
            OnHide();
            Root.SetActive(false);
        }

        protected virtual void OnShow()
        {
        }

        protected virtual void OnHide()
        {
        }
    }


}
