/*
 * Drives one category tab in the craft panel. Initialize must run before Select, because Select
 * reads the active and inactive colours from the owning panel. The background and the icon are
 * always tinted the same colour.
 */
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Craft
{
    public class CraftCategoryController : MonoBehaviour
    {
        public CraftCategory Category;
        public UISprite Background;
        public UISprite Icon;

        private CraftPanel _panel;
        private bool _isSelected;

        public void Initialize(CraftPanel panel)
        {
            _panel = panel;
        }

        public void Select(bool selected)
        {
            _isSelected = selected;
            Background.color = _isSelected ? _panel.CategoryActiveColor : _panel.CategoryInactiveColor;
            Icon.color = Background.color;
        }
    }
}
