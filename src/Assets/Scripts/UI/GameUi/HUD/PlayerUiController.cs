/*
 * Gives gameplay code one place to drive the HUD: each public method forwards to a widget on the
 * gameplay screen view. Init must run first. It caches the game manager and takes the current
 * screen view as a GamePlayScreenView, and every other method dereferences that view.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.BaseBuildings;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class PlayerUiController : MonoBehaviour
    {
        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            // The as cast yields null instead of throwing when the current screen is some other
            // view type.
            GameScreenView = _gameManager.DisplayManager.GetCurrentScreenView() as GamePlayScreenView;
        }


        public void SetCenterInfoText(string textStr)
        {
            GameScreenView.ScreenCenter.CentralInfoLabel.text = textStr;
        }

        public void ShowLogText(string textStr)
        {
            // Messages are dropped while the info log is inactive in the hierarchy, because Unity
            // cannot start its coroutine on an inactive object.
            if (GameScreenView.ScreenCenter.InfoLog.gameObject.activeInHierarchy)
            {
                GameScreenView.ScreenCenter.InfoLog.ShowText(textStr);
            }
        }

        public void ShowItemAddedText(ItemHolder itemHolderAdded)
        {
            GameScreenView.ResourceIncomeWidget.SetItem(itemHolderAdded);
        }

        public void ShowBaseBuildingInfo(BaseBuilding building)
        {
            GameScreenView.BaseBuildingStateInfoView.RefreshBuildingState(building);
        }

        public void EnableConstructionHelpButtons(bool enableButtons)
        {
            // Enable and Disable toggle the widget's Root and run its enable or disable hook.
            if (enableButtons)
            {
                GameScreenView.ConstructionButtons.Enable();
            }
            else
            {
                GameScreenView.ConstructionButtons.Disable();
            }
        }

        /// <summary>
        /// Set only by Init; it stays null until then.
        /// </summary>
        public GamePlayScreenView GameScreenView { get; private set; }

        public void ShowDamageEffect()
        {
            GameScreenView.UiScreenEffects.ShowDamageEffect();
        }

        public void UpdateGetItemButton(ItemBase item)
        {
            GameScreenView.ActionButtons.UpdateGetItemButton(item);
        }

        public void EnableWorkbenchMarker(bool needEnable)
        {
            GameScreenView.CraftViewHud.WorkbenchMarker.SetActive(needEnable);
        }

        public void EnableNoConstructionMarker(bool needEnable)
        {
            GameScreenView.NoConstructionGo.SetActive(needEnable);
        }
    }
}
