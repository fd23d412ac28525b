/*
 * One clickable recipe slot in the craft grid. Init stores the item and the game manager, draws
 * the icon and localized name and subscribes to clicks. A click is forwarded to the craft panel,
 * found through the game manager, which then calls Selected on every slot so that only the clicked
 * one is highlighted.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Craft
{
    public class CraftSlotController : MonoBehaviour
    {
        public UISprite BackgroundSprite;
        public UISprite BackgroundSpriteSelected;
        public UISprite IconSprite;
        public UILabel NameLabel;

        private ItemBase _item;
        private GameManager _gameManager;
        private bool _isSelected;

        public void Init(ItemBase item, GameManager gameManager)
        {
            _gameManager = gameManager;
            _item = item;
            // The icon is fitted to a 130 by 130 box.
            const int spriteHeight = 130;
            IconSprite.spriteName = _item.Icon;
            GameHelper.SetSpriteSizeByHeight(IconSprite, spriteHeight, spriteHeight);
            NameLabel.text = Localization.Get(_item.LocalizedName);
            UIEventListener.Get(gameObject).onClick += Clicked;
        }

        public void Clicked(GameObject go)
        {
            // Init must have run first, since this reads the stored manager and item.
            _gameManager.LevelManager.Player.PlayerUiController.GameScreenView.CraftPanel.OnCraftSlotClicked(_item);
        }

        public void Selected(bool isSelected)
        {
            _isSelected = isSelected;
            UpdateSelection();
        }

        private void UpdateSelection()
        {
            // Two background sprites are swapped rather than recoloured, so exactly one of them is
            // enabled.
            if (_isSelected)
            {
                BackgroundSprite.enabled = false;
                BackgroundSpriteSelected.enabled = true;
            }
            else
            {
                BackgroundSprite.enabled = true;
                BackgroundSpriteSelected.enabled = false;
            }
        }
    }
}
