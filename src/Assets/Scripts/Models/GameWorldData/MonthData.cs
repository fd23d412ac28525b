using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.GameWorldData
{
    /// <summary>
    /// A month of the game's year: its days, temperatures and chance of rain (percent a day)
    /// </summary>
    public class MonthData
    {
        public string Name { get; private set; }
        public int StartDay { get; private set; }
        public int EndDay { get; private set; }
        public float DayTemp { get; private set; }
        public float NightTemp { get; private set; }
        public float RainChance { get; private set; }

        public MonthData(JSONObject json)
        {
            Name = json.GetStringField("name");
            StartDay = json.GetIntField("start_day");
            EndDay = json.GetIntField("end_day");
            DayTemp = json.GetFloatField("day_temp");
            NightTemp = json.GetFloatField("night_temp");
            RainChance = json.GetFloatField("rain_chance");
        }
    }
}
