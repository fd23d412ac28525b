/*
 * Shows the icon, localized name, type and description of one item holder's item, and hides the
 * widget when given null. SetItem keeps the holder first, so GetCurrentItem returns what is on
 * show, or null after a clear.
 */
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.UI.GameUi.HUD;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    // Name, type and description of the item last clicked in an inventory slot.
    public class SelectedItemInfoWidget : UiBaseWidget
    {
        public UISprite ItemIcon;
        public UILabel NameLabel;
        public UILabel TypeLabel;
        public UILabel DescriptionLabel;

        private ItemHolder _itemHolder;

        public ItemHolder GetCurrentItem()
        {
            return _itemHolder;
        }

        public void SetItem(ItemHolder itemHolder)
        {
            _itemHolder = itemHolder;
            if (_itemHolder == null)
            {
                Disable();
                return;
            }

            var item = _itemHolder.Item;
            ItemIcon.spriteName = item.Icon;
            NameLabel.text = Localization.Get(item.LocalizedName);
            // A missing type or description gives an empty label instead of a Localization.Get
            // lookup; the name has no such guard.
            TypeLabel.text = string.IsNullOrEmpty(item.LocalizedType) ? string.Empty : Localization.Get(item.LocalizedType);
            DescriptionLabel.text = string.IsNullOrEmpty(item.Description) ? string.Empty : Localization.Get(item.Description);
            Enable();
        }
    }
}
