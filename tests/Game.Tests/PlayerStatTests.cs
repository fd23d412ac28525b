/*
 * Builds a hunger stat from JSON with range 0 to 100, low_value 20 and default 100, then drives it
 * with UpdateOnTime and UpdateStat and records its state changes.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.PlayerStats;
using Xunit;

namespace Game.Tests
{
    public class PlayerStatTests
    {
        private static PlayerStatChanging Stat(float changeSpeed)
        {
            var stat = new PlayerStatChanging();
            stat.Initialize(new JSONObject(
                "{\"name\":\"hunger\",\"localized_name\":\"stat-hunger\",\"icon\":\"icon_hunger\",\"min_value\":0," +
                "\"max_value\":100,\"low_value\":20,\"default_value\":100,\"change_speed\":" + changeSpeed + "}"));
            return stat;
        }

        [Fact]
        public void DrainingStatPassesNormalLowZeroOnce()
        {
            var stat = Stat(10);
            var states = new List<PlayerStatState>();
            stat.OnStateChange = states.Add;

            // Twelve calls at speed 10 take the value from 100 to 0 by the tenth call. The last
            // two leave it at 0 and raise no new state, so only Low and Zero are recorded; the
            // starting Normal is not reported.
            for (int i = 0; i < 12; i++)
            {
                stat.UpdateOnTime(1f);
            }

            Assert.Equal(new[] { PlayerStatState.Low, PlayerStatState.Zero }, states);
            Assert.Equal(0f, stat.CurrentValue);

            // 150 is more than the maximum, so the value ends clamped at 100 and the state returns
            // to Normal.
            stat.UpdateStat(150f);
            Assert.Equal(PlayerStatState.Normal, stat.CurrentState);
            Assert.Equal(100f, stat.CurrentValue);
        }

        [Fact]
        public void GrowingStatIsZeroAtItsMaximum()
        {
            // With a negative speed the value grows from 0. The calls add up to 16 units of time,
            // enough to pass 100, where the value is clamped and the state is Zero.
            var stat = Stat(-10);
            stat.CurrentValue = 0;
            stat.UpdateOnTime(1f);
            Assert.Equal(PlayerStatState.Normal, stat.CurrentState);

            stat.UpdateOnTime(5f);
            Assert.Equal(PlayerStatState.Low, stat.CurrentState);

            stat.UpdateOnTime(10f);
            Assert.Equal(PlayerStatState.Zero, stat.CurrentState);
            Assert.Equal(100f, stat.CurrentValue);
        }
    }
}
