/*
 * Dialog listing the player's upgradable stats. On initialize it creates one view per entry in the
 * skills' UpgradableStats dictionary under the grid, then repositions and shows the grid.
 * UpdateStats redraws every created view. The close button closes the dialog.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.PlayerStats;
using Assets.Scripts.UI.GameUi.GameWidgets;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    public class UiCharacterStatsDialogView : UiBaseDialogView
    {
        public GameObject StatsCategoryButton;

        public UIGrid StatsGridPlacer;
        public GameObject StatItemPrefab;

        public GameObject CloseWindowButton;

        /// <summary>
        /// Holds one view per stat in dictionary order. Only InitStats fills it.
        /// </summary>
        List<UpgradableStatView> _statViews;

        protected override void OnInitialize()
        {
            InitStats();
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
            OnStatsClicked(null);
        }

        private void InitStats()
        {
            _statViews = new List<UpgradableStatView>();
            Dictionary<string, PlayerStatUpgradable> statsList = GameManager.LevelManager.Player.PlayerStatsController.Skills.UpgradableStats;

            foreach (var statelement in statsList)
            {
                GameObject item = Instantiate(StatItemPrefab);
                // Assigning a parent keeps the world scale, so the local scale is reset to one to
                // match the grid's own scale.
                item.transform.parent = StatsGridPlacer.transform;
                item.transform.localScale = Vector3.one;

                UpgradableStatView view = item.GetComponent<UpgradableStatView>();
                view.Initialize(statelement.Value);
                _statViews.Add(view);
            }
           
            // Reposition lays out the new children in one pass after all of them have been added.
            StatsGridPlacer.Reposition();
        }

        private void UpdateStats()
        {
            foreach (UpgradableStatView view in _statViews)
            {
                view.UpdateView();
            }
        }

        /// <summary>
        /// The sender is unused, which is why OnInitialize can call this with null.
        /// </summary>
        private void OnStatsClicked(GameObject go)
        {
            StatsGridPlacer.gameObject.SetActive(true);
        }

        private void OnCloseClicked(GameObject go)
        {
            Close();
        }
    }
}
