/*
 * Kinds of achievement; None comes first, so it is the default value of a fresh field.
 */
namespace Assets.Scripts.Models
{
    public enum AchievementType
    {
        None,
        Lumberjack,
        Miner,
        BeginnerHunter,
        Hunter,
        ProfessionalHunter,
        Firemage,
        Watermage,
        Workman,
        Bowman,
        Richman,
        RabbitLover
    }
}
