// Stand-in for Unity's UnityEngine.Animator and Animation (engine stand-in; not Unity's code).
// Nothing moves: an animator keeps its parameters and the state last played, an animation whether it plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Parameters by name: bool (triggers too), float or int.
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        // The state last asked for, by name or by layer index.
        private object _state;

        public void SetTrigger(string name) => _parameters[name] = true;

        public void ResetTrigger(string name) => _parameters[name] = false;

        public void SetBool(string name, bool value) => _parameters[name] = value;

        public void SetFloat(string name, float value) => _parameters[name] = value;

        public void SetInteger(string name, int value) => _parameters[name] = value;

        public void Play(string stateName) => _state = stateName;

        public void Play(int stateNameHash) => _state = stateNameHash;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }

        public bool Play(string animation)
        {
            isPlaying = true;
            return true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
