/*
 * Materials a hit object reports through IHitable.GetMaterialType; None is the zero default.
 */
namespace Assets.Scripts.Controllers.World.Base
{
    public enum MaterialType
    {
        None,
        Wood,
        Stone,
        Meat
    }
}
