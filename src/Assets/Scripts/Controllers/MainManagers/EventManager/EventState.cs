/*
 * Life stages of an in-game event: disabled, starting, in progress, waiting.
 */
namespace Assets.Scripts.Controllers.MainManagers.EventManager
{
    public enum EventState
    {
        Disabled,
        Starting,
        InProgress,
        Wait
    }
}
