/*
 * Briefly shows a building's name and construction progress. Each refresh makes the panel visible
 * for two seconds, after which OnUpdate hides it.
 */
using Assets.Scripts.Controllers.World.BaseBuildings;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiBaseBuildingStateInfo : UiBaseWidget
    {
        public UILabel BuildingNameLabel;
        public UISprite ConstructionProgressFilledSprite;

        private float _showTime;

        protected override void OnInitialize()
        {
            Disable();
        }

        public void RefreshBuildingState(BaseBuilding building)
        {
            BuildingNameLabel.text = building.name;
            ConstructionProgressFilledSprite.fillAmount = building.GetConstructionProgress();

            // Each call restarts the two-second timer, so repeated refreshes keep the panel up.
            _showTime = 2f;
            Enable();
        }


        protected override void OnUpdate(float timeDelta)
        {
            if (_showTime > 0)
            {
                // Counts down by the frame delta, and only hides once the timer is used up and the
                // root is still active.
                _showTime -= timeDelta;
            }
            else if (Root.activeSelf)
            {
                Disable();
            }
        }
    }
}
