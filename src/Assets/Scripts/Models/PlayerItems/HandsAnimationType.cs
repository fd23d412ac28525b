/*
 * Hands animation types; Idle is first, so it is the zero value.
 */
namespace Assets.Scripts.Models.PlayerItems
{
    public enum HandsAnimationType
    {
        Idle,
        Attack,
        Show,
        Run,
        Reload,
        Custom
    }
}
