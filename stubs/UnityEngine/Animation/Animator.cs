// Stand-in for Unity's UnityEngine.Animator and Animation (engine stand-in; not Unity's code).
// Nothing moves here: triggers and the states to play are dropped.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
        }

        public void ResetTrigger(string name)
        {
        }

        public void Play(string stateName)
        {
        }

        public void Play(int stateNameHash)
        {
        }
    }

    public class Animation : Behaviour
    {
        public bool Play() => true;

        public bool Play(string animation) => true;

        public void Stop()
        {
        }
    }
}
