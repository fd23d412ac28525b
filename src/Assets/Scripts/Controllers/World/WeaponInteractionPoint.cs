/*
 * Holds blood and sawdust particle system references set in the inspector, plus an Emit method
 * that takes a type string.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class WeaponInteractionPoint : MonoBehaviour
    {
        public ParticleSystem BloodFxParticleGen;
        public ParticleSystem SawdustFxParticleGen;
        
        public void Emit(string emitType)
        {
        }
    }
}
