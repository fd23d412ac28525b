/*
 * Plays the game's start end to end through Play.Host. Each test gets its own temporary folder,
 * holding the saves and the local server's parse-server.json. Commands such as click, drag, key,
 * look, wait and screen are sent to a running host. The tests check the printed screen, the live
 * game objects and the user stored in the server file. Dispose stops the host and deletes the
 * folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Assets.Scripts.Controllers;
using Play;
using UnityEngine;
using Xunit;

// The game's world is one per process: its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // The start's jobs, played through the host as examples/Play runs them.
    public class StartTests : IDisposable
    {
        /// <summary>
        /// A new folder for each test instance, so tests share no saves or server data.
        /// </summary>
        private readonly string _data = Path.Combine(Path.GetTempPath(), "play-test-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The host prints here; Screen() clears it before each dump.
        /// </summary>
        private readonly StringWriter _screen = new StringWriter();
        private Host _host;

        public void Dispose()
        {
            _host?.Stop();
            Directory.Delete(_data, true);
        }

        /// <summary>
        /// The first call starts the host and calls Wait(3f) before any command. After the
        /// commands, any error the host collected fails the test, with all errors listed.
        /// </summary>
        private void Run(params string[] commands)
        {
            if (_host == null)
            {
                _host = new Host(_data, _screen);
                _host.Start();
                _host.Wait(3f);
            }
            foreach (var command in commands)
            {
                _host.Execute(command);
            }
            Assert.True(_host.Errors.Count == 0, string.Join("\n", _host.Errors));
        }

        /// <summary>
        /// Starts a new host on the same folder, as a second launch with the same saves and server
        /// file.
        /// </summary>
        private void Restart()
        {
            _host.Stop();
            _host = null;
            Run();
        }

        /// <summary>
        /// Clears the buffer first, so the text returned is only this dump.
        /// </summary>
        private string Screen()
        {
            _screen.GetStringBuilder().Clear();
            _host.Execute("screen");
            return _screen.ToString();
        }

        /// <summary>
        /// Looked up on each use, since a restart makes a new GameManager.
        /// </summary>
        private static GameManager Game => UnityEngine.Object.FindObjectOfType<GameManager>();

        /// <summary>
        /// The server file must hold exactly one user; Single throws otherwise.
        /// </summary>
        private JsonObject ServerUser() => JsonNode.Parse(File.ReadAllText(Path.Combine(_data, "parse-server.json")))["users"].AsObject().Single().Value.AsObject();

        [Fact]
        public void FirstRunSignsUpAndTheNextLogsTheSameUserIn()
        {
            Run();
            var screen = Screen();
            Assert.Contains("screen: UiMainMenuScreenView", screen);
            foreach (var button in new[] { "NewGameButton", "ContinueGameButton", "OptionsButton", "ExitButton", "LanguageWidget" })
            {
                // The trailing newline makes each name match whole, not as the start of a longer
                // one.
                Assert.Contains(button + "\n", screen);
            }
            Assert.DoesNotContain("LoaderScreen", screen);
            var user = Game.GameServerApi.User;
            Assert.True(user.IsLoggedIn);
            // The user's id matches the server's only record, so the sign-up reached the server.
            Assert.Equal(user.Id, ServerUser()["objectId"].GetValue<string>());

            Restart();
            Assert.True(Game.GameServerApi.User.IsLoggedIn);
            Assert.Equal(user.Id, Game.GameServerApi.User.Id);
            // A new session token shows a fresh login rather than a reused session.
            Assert.NotEqual(user.SessionToken, Game.GameServerApi.User.SessionToken);
        }

        [Fact]
        public void ServerRefusalsLeadToSignUpOrOffline()
        {
            Run();
            var name = Game.GameServerApi.User.UserName;

            // A wrong password: login refused (101), the sign-up of the same name refused too: offline.
            var file = Path.Combine(_data, "parse-server.json");
            // The stored password no longer matches the one the game keeps.
            var data = JsonNode.Parse(File.ReadAllText(file));
            data["users"].AsObject().Single().Value["password"] = "other";
            File.WriteAllText(file, data.ToJsonString());
            // Started directly rather than through Run, so this launch's host errors are not
            // checked.
            _host.Stop();
            _host = new Host(_data, _screen);
            _host.Start();
            _host.Wait(3f);
            Assert.False(Game.GameServerApi.User.IsLoggedIn);
            Assert.Contains("screen: UiMainMenuScreenView", Screen());

            // The server forgot the user: login refused (101), the game signs the same name up again.
            _host.Stop();
            // With the file gone, the server starts with no users.
            File.Delete(file);
            _host = null;
            Run();
            Assert.True(Game.GameServerApi.User.IsLoggedIn);
            Assert.Equal(name, ServerUser()["username"].GetValue<string>());
        }

        [Fact]
        public void NewGameStartsOnTheIslandWithTheStartingItems()
        {
            // New game first asks for confirmation; Back closes the dialog and starts nothing.
            Run("click NewGameButton");
            Assert.Contains("dialog: UiConfirmDialogView", Screen());
            Run("click BackButton");
            Assert.DoesNotContain("dialog:", Screen());
            // The wait lets the island scene load before the screen is read.
            Run("click NewGameButton", "click YesButton", "wait 5");

            var screen = Screen();
            Assert.Contains("screen: GamePlayScreenView (HUD_Simple)", screen);
            Assert.Contains("MoneyAmountLabel = 0", screen);
            Assert.Contains("TimeLabel = ", screen);
            Assert.Contains("QuickSlotsPanel/Root/SlotsGrid/Slot_4", screen);
            foreach (var stat in new[] { "HealthView", "HungerView", "ThirstView", "SleepView" })
            {
                Assert.Contains(stat + "/CurrentLevelLabel", screen);
            }
            var bag = Game.LevelManager.Player.InventoryController.PlayerInventory.BagInventory;
            // Amounts in the order of the names: one knife, three antidotes, five water bottles,
            // four cans of fish and one keycard.
            Assert.Equal(new[] { 1, 3, 5, 4, 1 }, new[] { "knife", "antidote", "water_bottle", "canned_food_fish", "keycard_green" }.Select(bag.GetAmountResourceByName));

            var start = Game.LevelManager.Player.transform.position;
            // x is compared to two decimal places.
            Assert.Equal(GameObject.Find("RespawnPosition").transform.position.x, start.x, 2);
            // Holding W for 2 must move the player more than 2 along +z, with under 0.1 of
            // sideways drift, so the player starts facing +z.
            Run("key W 2");
            var walked = Game.LevelManager.Player.transform.position - start;
            Assert.True(walked.z > 2f && Math.Abs(walked.x) < 0.1f, "walked " + walked.z);
        }

        [Fact]
        public void SavedGameContinuesWhereItWasSaved()
        {
            // Saved under one culture (its own calendar), continued under another.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            // Walks, turns by 160, drags the bag's slot 1 item into slot 9 and saves through the
            // options screen. The checks after reloading expect the antidotes in slot 9.
            Run("click NewGameButton", "click YesButton", "wait 5", "key W 1", "look 160 0", "click InventoryButton", "drag BagInventorySlotsPanel/Root/SlotsGrid/Slot_1 BagInventorySlotsPanel/Root/SlotsGrid/Slot_9", "click CloseButton",
                "click GamePlayScreenView(Clone)/Root/OptionsButton", "click SaveButton", "click YesButton", "wait 1");
            var player = Game.LevelManager.Player;
            var position = player.transform.position;
            var facing = player.transform.forward;
            // The cycle time at saving, to compare after continuing.
            var time = Game.LevelManager.WorldController.GameTimeController.GetCurrentCycleTime();

            Run("click GamePlayScreenView(Clone)/Root/OptionsButton", "click ExitButton", "wait 3");
            Assert.Contains("screen: UiMainMenuScreenView", Screen());
            // The culture changes before the restart, so a save written under the Thai culture and
            // its Buddhist calendar must be read under en-US.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Restart();
            Run("click ContinueGameButton", "wait 5");

            player = Game.LevelManager.Player;
            // A time since the last login between 0 and 60 seconds shows the saved date was read
            // back in the right calendar.
            Assert.InRange(player.PlayerStatsController.TimeDiffSinceLastLogin.TotalSeconds, 0, 60);
            Assert.Contains("screen: GamePlayScreenView (HUD_Simple)", Screen());
            Assert.True((player.transform.position - position).magnitude < 0.1f);
            Assert.True(Vector3.Angle(facing, player.transform.forward) < 1f);
            // Game time may only have moved forward, by at most 10.
            Assert.InRange(Game.LevelManager.WorldController.GameTimeController.GetCurrentCycleTime() - time, 0f, 10f);
            var bag = player.InventoryController.PlayerInventory.BagInventory;
            Assert.Equal(3, bag.GetAmountResourceByName("antidote"));
            Assert.Equal("antidote", bag.Slots[9].PlacedItem.Item.Names[0]);
        }

        [Fact]
        public void OptionsAreSavedAtTheServerAndTheLanguageSteps()
        {
            Run("click OptionsButton", "drag [video_options-draw_distance] 250,0", "click AudioCatButton", "drag [audio_options-music_volume] -250,0",
                "click SaveButton", "click BackButton", "click LanguageWidget", "wait 1");
            // Settings is stored as JSON text with escaped quotes; the backslashes are removed
            // before parsing.
            var settings = JsonNode.Parse(ServerUser()["Settings"].GetValue<string>().Replace("\\", ""));
            Assert.Equal(1f, settings["draw_distance"].GetValue<float>());
            Assert.Equal(0.5f, settings["music_volume"].GetValue<float>());
            // Clicking LanguageWidget once steps the language to Russian.
            Assert.Equal("Russian", settings["language"].GetValue<string>());
            Assert.Contains("FlagSprite = Flag_Russia", Screen());
            Assert.DoesNotContain("dialog:", Screen());

            Restart();
            // After a restart the language is still Russian.
            Assert.Contains("FlagSprite = Flag_Russia", Screen());
        }

        [Fact]
        public void ExitEndsTheProgram()
        {
            Run();
            // Execute returns false here: ExitButton ends the program, so the host takes no more
            // commands.
            Assert.False(_host.Execute("click ExitButton"));
        }
    }
}
