/*
 * Results of trying to start a craft; CanStart is another name for Ok.
 */
namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public enum TryToStartCraftState
    {
        Ok,
        CanStart = Ok,
        HasCurrentCraft,
        NeedWorkbench,
        NotEnoughResources
    }
}
