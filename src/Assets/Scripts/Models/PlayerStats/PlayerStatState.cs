/*
 * Player stat states; Normal is first, so it is the zero value.
 */
namespace Assets.Scripts.Models.PlayerStats
{
    public enum PlayerStatState
    {
        Normal,
        Low,
        Zero
    }
}
