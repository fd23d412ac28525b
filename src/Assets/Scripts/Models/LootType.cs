/*
 * Loot types; Plane is first, so it is the zero value.
 */
namespace Assets.Scripts.Models
{
    public enum LootType
    {
        Plane,
        GasStation,
        GasStationFuel
    }
}
