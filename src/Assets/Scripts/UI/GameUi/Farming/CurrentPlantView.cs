/*
 * Widget for the plant growing in a garden bed. It shows the yielded item's icon and name, plus a
 * growth bar and a remaining-time label. Init binds the bed and fills the static item text through
 * UpdateInfo; that method must be called again when a new plant is set. Refresh runs every frame
 * from Update and only acts while the widget is active, bound, and its plant is still growing.
 */
namespace Assets.Scripts.UI.GameUi.Farming
{
    using System;
    using Controllers.World.Farming;
    using Models.Items;
    using UiHelpScripts;
    using UnityEngine;

    public class CurrentPlantView : MonoBehaviour
    {
        public UISprite PlantIcon;
        public UILabel PlantTitle;
        public UILabel PlantDescription;

        public UILabel TimeProgressLabel;
        public UISprite TimeProgressSprite;

        public UILabel WaterLabel;
        public UISprite WaterProgressSprite;

        private GardenBedController _gardenBed;

        public void Init(GardenBedController gardenBed)
        {
            _gardenBed = gardenBed;
            UpdateInfo();
        }

        public void UpdateInfo()
        {
            if (_gardenBed.CurrentPlant != null)
            {
                // The item shown is the one the plant yields, looked up by FinalItemName.
                ItemBase item = Models.FactoryManager.ItemBasePool.GetItem(_gardenBed.CurrentPlant.FinalItemName);

                PlantIcon.spriteName = item.Icon;
                PlantTitle.text = Localization.Get(item.LocalizedName);
                // The localized name fills placeholder {0} of the "you will get" text and
                // FinalItemAmount fills {1}.
                PlantDescription.text = String.Format(Localization.Get("ui-you_will_get"), Localization.Get(item.LocalizedName), _gardenBed.CurrentPlant.FinalItemAmount);
            }
        }

        private void Update()
        {
            Refresh();
        }

        public void Refresh()
        {
            if (gameObject.activeInHierarchy && _gardenBed != null)
            {
                if (_gardenBed.CurrentPlant != null)
                {
                    if (!_gardenBed.IsGrowUpFinished)
                    {
                        TimeSpan t = DateTime.Now.Subtract(_gardenBed.PlantTime);
                        // Progress is elapsed seconds divided by the growth time in seconds. For
                        // example, 1800 s elapsed with HoursToGrow = 2 gives 1800 / 7200 = 0.25.
                        float progress = (float)(t.TotalSeconds / (_gardenBed.CurrentPlant.HoursToGrow * 3600));
                        // Once progress passes 1, the bar and the time label keep their last
                        // values.
                        if (progress > 1)
                        {
                            progress = 1;
                        }
                        else
                        {
                            TimeProgressSprite.fillAmount = progress;
                            TimeProgressLabel.text = GameHelper.GetLocalizedTimeSpan(_gardenBed.FinishGrowTime.Subtract(DateTime.Now));
                        }
                    }
                }
            }
        }
    }
}
