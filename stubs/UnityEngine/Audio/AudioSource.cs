// Stand-in for Unity's UnityEngine.AudioSource and AudioClip (engine stand-in; not Unity's code).
// Nothing is heard: a source keeps its volume and whether it plays (from Play until Stop).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { set { } }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        // A one-shot sound does not change the source's own clip or state.
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }
    }

    // A sound asset (placeholder: Resources.Load gives one named after its path).
    public class AudioClip : Object
    {
    }
}
