/*
 * Garden bed panel built on the inventory slot panel. It shows the bed's main inventory, a plant
 * button and the current plant view. SetGardenBed binds the bed to both the view and the
 * inventory. Each OnUpdate then toggles visibility: when a plant is present the view is shown, and
 * the button is hidden while the plant grows. When there is no plant the view is hidden and the
 * button shown.
 */
namespace Assets.Scripts.UI.GameUi.Farming
{
    using Controllers.World.Farming;
    using GameInventory;
    using UnityEngine;

    public class GardenBedPanel : InventorySlotsPanel
    {
        public GameObject PlantButton;
        public CurrentPlantView PlantView;
        private GardenBedController _gardenBed;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(PlantButton).onClick += OnPlantClicked;
        }
        
        public void SetGardenBed(GardenBedController gardenBed)
        {
            _gardenBed = gardenBed;
            PlantView.Init(gardenBed);
            SetInventory(_gardenBed.MainInventory);
        }

        private void OnPlantClicked(GameObject go)
        {
            _gardenBed.PlantSeed();
            // Reloads the view's static text for the new plant. The visibility swap waits for the
            // next OnUpdate.
            PlantView.UpdateInfo();
        }
        
        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            if (gameObject.activeInHierarchy && _gardenBed != null)
            {
                if (_gardenBed.CurrentPlant != null)
                {
                    if (!_gardenBed.IsGrowUpFinished)
                    {
                        // Each flag is checked before calling SetActive, so the per-frame pass
                        // changes nothing when the state already matches.
                        if (PlantButton.activeSelf)
                        {
                            PlantButton.SetActive(false);
                        }
                    }

                    // A plant that has finished growing still shows the view. The button keeps
                    // whatever state it had.
                    if (!PlantView.gameObject.activeSelf)
                    {
                        PlantView.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (PlantView.gameObject.activeSelf)
                    {
                        PlantView.gameObject.SetActive(false);
                    }

                    if (!PlantButton.activeSelf)
                    {
                        PlantButton.SetActive(true);
                    }
                }
            }
        }
    }
}
