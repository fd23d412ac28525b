/*
 * Converts an achievement type name to its enum value through a string extension method backed by
 * a fixed lookup table.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models
{
    internal static class AchievementTypeMap
    {
        /// <summary>
        /// Keys come from each value's ToString, so they match the enum names exactly and
        /// case-sensitively; AchievementType.None has no entry.
        /// </summary>
        private static readonly Dictionary<string, AchievementType> Map = new Dictionary<string, AchievementType>
        {
            {AchievementType.BeginnerHunter.ToString(), AchievementType.BeginnerHunter},
            {AchievementType.Hunter.ToString(), AchievementType.Hunter},
            {AchievementType.ProfessionalHunter.ToString(), AchievementType.ProfessionalHunter},
            {AchievementType.Miner.ToString(), AchievementType.Miner},
            {AchievementType.Firemage.ToString(), AchievementType.Firemage},
            {AchievementType.Lumberjack.ToString(), AchievementType.Lumberjack},
            {AchievementType.Watermage.ToString(), AchievementType.Watermage},
            {AchievementType.Workman.ToString(), AchievementType.Workman},
            {AchievementType.Bowman.ToString(), AchievementType.Bowman},
            {AchievementType.Richman.ToString(), AchievementType.Richman},
            {AchievementType.RabbitLover.ToString(), AchievementType.RabbitLover}
        };

        public static AchievementType ToAchievementType(this string value)
        {
            // An unlisted string makes the Dictionary indexer throw KeyNotFoundException, unlike
            // StringToAchivementType, which returns None.
            return Map[value];
        }
    }
}
