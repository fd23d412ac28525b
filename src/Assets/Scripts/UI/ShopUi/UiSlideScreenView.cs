/*
 * Parents shop slot objects under one grid and shows them a page at a time. Every slot has to be
 * added before InitPageSelector, which fixes the page count, hooks the previous and next buttons
 * and opens page 0.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.GameUi.HUD;
using UnityEngine;

namespace Assets.Scripts.UI.ShopUi
{
    // A shop category's slots, shown a page at a time; the page selector turns the pages.
    public class UiSlideScreenView : UiBaseWidget
    {
        public UIGrid SlotsGrid;
        public int SlotsPerPage = 6;
        public GameObject PrevPageButton;
        public GameObject NextPageButton;
        public UILabel PageLabel;

        private readonly List<GameObject> _slots = new List<GameObject>();
        private int _pagesCount;
        private int _currentPage;

        public void AddSlot(GameObject slot)
        {
            slot.transform.parent = SlotsGrid.transform;
            slot.transform.localScale = Vector3.one;
            _slots.Add(slot);
        }

        public void InitPageSelector()
        {
            // Ceiling division: 13 slots at 6 per page give (13 + 5) / 6 = 3 pages. With no slots
            // there is still one empty page, so the label reads 1/1.
            _pagesCount = _slots.Count > 0 ? (_slots.Count + SlotsPerPage - 1) / SlotsPerPage : 1;
            UIEventListener.Get(PrevPageButton).onClick += go => ShowPage(_currentPage - 1);
            UIEventListener.Get(NextPageButton).onClick += go => ShowPage(_currentPage + 1);
            ShowPage(0);
        }

        private void ShowPage(int page)
        {
            // Out-of-range pages are ignored, which keeps the buttons from going past either end.
            if (page < 0 || page >= _pagesCount)
            {
                return;
            }
            _currentPage = page;
            for (int i = 0; i < _slots.Count; i++)
            {
                _slots[i].SetActive(i / SlotsPerPage == _currentPage);
            }
            SlotsGrid.Reposition();
            PrevPageButton.SetActive(_currentPage > 0);
            NextPageButton.SetActive(_currentPage < _pagesCount - 1);
            PageLabel.text = (_currentPage + 1) + "/" + _pagesCount;
        }
    }
}
