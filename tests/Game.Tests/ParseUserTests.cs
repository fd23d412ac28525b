/*
 * Checks how ParseUser reads a server user record, where Settings arrives as JSON inside a string
 * and Money as a string, and how it writes the record back. xUnit builds a new instance for each
 * test, so each test gets its own persistentDataPath and a reset EngineLoop.
 */
using Assets.Scripts.Network.Models;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ParseUserTests
    {
        private const string ServerRecord =
            "{\"objectId\":\"u1\",\"username\":\"player_1\",\"password\":\"secret\"," +
            "\"Settings\":\"{\\\"language\\\":\\\"English\\\",\\\"sound\\\":0.5}\",\"SaveData\":\"\"," +
            "\"Money\":\"250\",\"ACL\":{\"u1\":{\"read\":true,\"write\":true}}," +
            "\"RealInAppHistory\":[\"t1\"],\"LocalInAppHistory\":[],\"RealInAppAnalytics\":[],\"Banned\":0,\"BoughtItemsAfterInApp\":2}";

        public ParseUserTests()
        {
            Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid());
            EngineLoop.Reset();
        }

        [Fact]
        public void UserRecordIsReadFromTheServerAnswer()
        {
            var user = new ParseUser(ServerRecord);

            Assert.Equal("player_1", user.UserName);
            Assert.Equal("secret", user.Password);
            Assert.Equal("English", user.Settings["language"].str);
            Assert.Equal(2, user.BoughtItemsAfterInApp);
            Assert.Equal("t1", user.RealInAppHistory[0]);
            // Money is not kept as the raw string, yet it serializes back to "250".
            Assert.NotEqual("250", user.Money);

            var serialized = user.GetSerializedJson();
            Assert.Equal("250", serialized["Money"].str);
            Assert.True(serialized["ACL"]["u1"]["write"].b);

            var reread = new ParseUser(serialized.ToString());
            // The settings survive a second parse: the inner JSON still gives 0.5 as a number.
            Assert.Equal(0.5f, reread.Settings["sound"].n);
        }

        [Fact]
        public void OldLocalCapsAreAddedToTheMoney()
        {
            // The 40 old caps are folded into the server's 250, giving "290", and the local key is
            // removed.
            PlayerPrefs.SetInt("PlayerCaps", 40);

            var user = new ParseUser(ServerRecord);

            Assert.Equal("290", user.GetSerializedJsonToServer()["Money"].str);
            Assert.False(PlayerPrefs.HasKey("PlayerCaps"));
        }
    }
}
