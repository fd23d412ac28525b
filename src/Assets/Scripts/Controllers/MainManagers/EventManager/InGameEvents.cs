/*
 * Enum of in-game events; it declares no values.
 */
namespace Assets.Scripts.Controllers.MainManagers.EventManager
{
    public enum InGameEvents
    {
    }
}
