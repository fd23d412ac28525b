/*
 * Animal kinds used by spawning; None is the zero default value.
 */
namespace Assets.Scripts.Controllers.World.Spawn
{
    public enum AnimalType
    {
        None,
        Bear,
        Boar,
        Deer,
        Rabbit,
        Wolf,
        Fox,
        Zombie
    }
}
