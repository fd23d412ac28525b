/*
 * Past, Taked, Now and Future states of the daily bonus days.
 */
namespace Assets.Scripts.Controllers.GiveawaySystem
{
    public enum DailyBonusState
    {
        Past,
        Taked,
        Now,
        Future
    }
}
