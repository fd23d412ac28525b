/*
 * Lets the player choose how many items of a source slot's stack to move into a target slot, then
 * moves them and closes. SetData computes the largest amount that fits and starts there. The plus
 * and minus buttons step between 1 and that maximum. Move applies the amount to both slots' item
 * holders and redraws them. Both Move and Close end by closing the panel.
 */
using Assets.Scripts.Models;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    // Asks how many items of a stack dropped from another inventory go into the target slot.
    public class MoveToInventoryPanel : UiBasePanelView
    {
        public UISprite ItemIcon;
        public UILabel AmountLabel;
        public GameObject PlusButton;
        public GameObject MinusButton;
        public GameObject MoveButton;
        public GameObject CloseButton;

        private InventorySlotViewController _fromSlot;
        private InventorySlotViewController _toSlot;
        private int _amount;
        private int _maxAmount;

        protected override void OnInitialize()
        {
            UIEventListener.Get(PlusButton).onClick += OnPlusClicked;
            UIEventListener.Get(MinusButton).onClick += OnMinusClicked;
            UIEventListener.Get(MoveButton).onClick += OnMoveClicked;
            UIEventListener.Get(CloseButton).onClick += OnCloseClicked;
        }

        public void SetData(InventorySlotViewController fromSlot, InventorySlotViewController toSlot)
        {
            _fromSlot = fromSlot;
            _toSlot = toSlot;
            var source = _fromSlot.ItemHolder;
            var target = _toSlot.ItemHolder;
            // A non-empty target takes the stack only when the item is stackable and the target
            // item lists the source item's first name. Otherwise nothing fits and the maximum is
            // 0.
            bool fits = target == null || (source.Item.IsStackable && target.Item.Names.Contains(source.Item.Names[0]));
            // The maximum is the smaller of the source amount and the room left in the target: 10
            // in the source, MaxInSlot 20 and 15 in the target give min(10, 5) = 5.
            _maxAmount = fits ? System.Math.Min(source.Amount, source.Item.MaxInSlot - (target == null ? 0 : target.Amount)) : 0;
            _amount = _maxAmount;
            ItemIcon.spriteName = source.Item.Icon;
            UpdateAmountLabel();
        }

        private void UpdateAmountLabel()
        {
            AmountLabel.text = _amount + "/" + _maxAmount;
        }

        private void OnPlusClicked(GameObject go)
        {
            if (_amount < _maxAmount)
            {
                _amount++;
                UpdateAmountLabel();
            }
        }

        private void OnMinusClicked(GameObject go)
        {
            // Stepping down stops at 1, so an amount of 0 comes only from a maximum of 0.
            if (_amount > 1)
            {
                _amount--;
                UpdateAmountLabel();
            }
        }

        private void OnMoveClicked(GameObject go)
        {
            if (_amount > 0 && _fromSlot.ItemHolder != null)
            {
                var source = _fromSlot.ItemHolder;
                if (_toSlot.ItemHolder == null)
                {
                    // An empty target gets a new holder that copies the source's condition and
                    // fluid amount.
                    _toSlot.ItemHolder = FactoryManager.ItemHolderFactory.CreateItemHolder(source.Item, _amount);
                    _toSlot.ItemHolder.Condition = source.Condition;
                    _toSlot.ItemHolder.FluidAmount = source.FluidAmount;
                }
                else
                {
                    _toSlot.ItemHolder.Amount += _amount;
                }

                source.Amount -= _amount;
                // A source slot that has been emptied is cleared.
                if (source.Amount <= 0)
                {
                    _fromSlot.ItemHolder = null;
                }
                _fromSlot.UpdateView();
                _toSlot.UpdateView();
            }
            Close();
        }

        private void OnCloseClicked(GameObject go)
        {
            Close();
        }
    }
}
