/*
 * World map dialog for moving between islands. On open it localizes the three island labels and
 * places the player marker over the island whose scene is currently selected. Clicking an island
 * saves the game first. If travel is allowed and the island is not the current one, it shows the
 * loader screen, stores the new scene name in the level manager and asks the save manager to
 * travel there. When travel is refused, a warning dialog is shown instead and the map closes.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    using UnityEngine;

    public class WorldMapDialogView : UiBaseDialogView
    {
        public GameObject CloseWindowButton;

        public GameObject PlayerPositionMarker;

        public GameObject MainIsland;
        public UILabel MainIslandLabel;

        public GameObject HarborIsland;
        public UILabel HarborIslandLabel;

        public GameObject LootIsland;
        public UILabel LootIslandLabel;
        
        private Dictionary<ItemBase, int> _travelPrice;
        private Dictionary<ItemBase, int> _travelPriceAlt;


        protected override void OnInitialize()
        {
            UIEventListener.Get(MainIsland).onClick += OnIslandClicked;
            UIEventListener.Get(HarborIsland).onClick += OnIslandClicked;
            UIEventListener.Get(LootIsland).onClick += OnIslandClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
            RefreshPosition();

            MainIslandLabel.text = Localization.Get("isl-MainIsland");
			HarborIslandLabel.text = Localization.Get("isl-HarborIsland");
			LootIslandLabel.text = Localization.Get("isl-LootIsland");

            RefreshPosition();
        }

        private void RefreshPosition()
        {
            // Maps the selected scene name to an island button; the main island's scene is named
            // FarmIsland. Any other scene name leaves the marker where it was.
            switch (GameManager.LevelManager.SelectedScene)
            {
                case "FarmIsland":
                    PlayerPositionMarker.transform.localPosition = MainIsland.transform.localPosition;
                    break;

                case "HarborIsland":
                    PlayerPositionMarker.transform.localPosition = HarborIsland.transform.localPosition;
                    break;

                case "LootIsland":
                    PlayerPositionMarker.transform.localPosition = LootIsland.transform.localPosition;
                    break;
            }
        }

        private void OnIslandClicked(GameObject go)
        {
            // The save happens on every island click, even when the click picks the current island
            // and no travel follows.
            GameManager.DataManager.SaveLoadManager.SaveGame();
            
            if (CanTravel())
            {
                var currentScene = GetCurrentScene();

                // Clicking the island the player is already on matches no branch, so nothing loads
                // and the map stays open.
                if (go == MainIsland && currentScene != "FarmIsland")
                {
                    LoadIsland("FarmIsland");
                    Close();
                }
                else if (go == HarborIsland && currentScene != "HarborIsland")
                {
                    LoadIsland("HarborIsland");
                    Close();
                }
                else if (go == LootIsland && currentScene != "LootIsland")
                {
                    LoadIsland("LootIsland");
                    Close();
                }
            }
            else
            {
                var warningText = string.Format(Localization.Get("ui-you_need_to_have_to_travel"),
                    2, 2, 2);

                // The warning dialog gets already formatted text under "localizedText", while the
                // title is still a localization key.
                var data = new Dictionary<string, object>
                {
                    {"localizedText", warningText},
                    {"title", "ui-warning"}
                };

                GameManager.DisplayManager.ShowDialogView("WarningDialog", data);
                Close();
            }
        }

        private string GetCurrentScene()
        {
            return GameManager.LevelManager.SelectedScene;
        }

        private void LoadIsland(string islandName)
        {
            var saveManager = GameManager.DataManager.SaveLoadManager;

            GameManager.DisplayManager.LoaderScreen.Show();
            GameManager.DisplayManager.LoaderScreen.ShowPlayerId(GameManager.GameServerApi.User.UserName);
            // Updated before the travel request, so GetCurrentScene and RefreshPosition report the
            // destination from this point on.
            GameManager.LevelManager.SelectedScene = islandName;
            
            saveManager.TravelToScene(islandName);
        }

        public bool CanTravel()
        {
            return true;
        }

        private void PayTravelPrice(Dictionary<ItemBase, int> price)
        {
            
        }

        private void OnCloseClicked(GameObject go)
        {
            Close();
        }
    }
}
