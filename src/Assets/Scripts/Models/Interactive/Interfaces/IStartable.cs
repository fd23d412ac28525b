/*
 * Contract to start, stop or skip an iteration of work, and to report its status.
 */
namespace Assets.Scripts.Models.Interactive.Interfaces
{
    public interface IStartable
    {
        void StartAction();
        void StopAction();
        void SkipIteration();
        ItemProcessStatus GetWorkStatus();
    }
}
