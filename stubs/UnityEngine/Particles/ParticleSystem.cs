// Stand-in for Unity's UnityEngine.ParticleSystem and the legacy ParticleRenderer and MeshParticleEmitter
// (engine stand-in; not Unity's code). No particles are made here.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool enableEmission { set { } }

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class ParticleRenderer : Renderer
    {
    }

    public class MeshParticleEmitter : Component
    {
        public float minEmission { set { } }

        public float maxEmission { set { } }
    }
}
