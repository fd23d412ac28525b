/*
 * Base for HUD widgets. Initialize stores the GameManager and calls the OnInitialize hook. Enable
 * and Disable toggle the Root object and call their hooks. Unity's Update forwards the frame delta
 * to OnUpdate.
 */
using UnityEngine;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiBaseWidget : MonoBehaviour
    {
        public GameObject Root;

        protected GameManager GameManager;

        public void Initialize(GameManager gameManager)
        {
            GameManager = gameManager;
            OnInitialize();
        }

        protected virtual void OnInitialize()
        {
        }

        public void Enable()
        {
            Root.SetActive(true);
            OnWidgetEnable();
        }

        protected virtual void OnWidgetEnable()
        {
        }

        public void Disable()
        {
            Root.SetActive(false);
            OnWidgetDisable();
        }

        protected virtual void OnWidgetDisable()
        {
        }

        /// <summary>
        /// Reports Root's own active flag, not whether its parents are active.
        /// </summary>
        public bool IsEnabled()
        {
            return Root.activeSelf;
        }

        private void Update()
        {
            OnUpdate(Time.deltaTime);
        }

        protected virtual void OnUpdate(float timeDelta)
        {
        }
    }
}
