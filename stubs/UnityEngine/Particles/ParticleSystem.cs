// Stand-in for Unity's UnityEngine.ParticleSystem and the legacy ParticleRenderer and MeshParticleEmitter
// (engine stand-in; not Unity's code). No particles are made; the state set is kept.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public bool enableEmission { get; set; } = true;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleRenderer : Renderer
    {
    }

    public class MeshParticleEmitter : Component
    {
        public float minEmission { get; set; }

        public float maxEmission { get; set; }
    }
}
