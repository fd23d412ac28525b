/*
 * Reads the game calendar from JSON: the year length, which is 365 when missing, and one MonthData
 * per entry of the months list, in the JSON's order.
 */
using System.Collections.Generic;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.GameWorldData
{
    /// <summary>
    /// The game's calendar: days in a year and the months with their weather
    /// </summary>
    public class GameWorldTimeData
    {
        public int DaysInYear { get; private set; }
        public List<MonthData> MonthsData { get; private set; }

        public GameWorldTimeData(JSONObject json)
        {
            DaysInYear = json.GetIntField("days_in_year", 365);
            MonthsData = new List<MonthData>();
            var months = json["months"];
            // A missing months entry, or one that is not a list, leaves an empty list, never null.
            if (months != null && months.list != null)
            {
                foreach (var month in months.list)
                {
                    MonthsData.Add(new MonthData(month));
                }
            }
        }
    }
}
