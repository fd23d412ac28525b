/*
 * Body slots for clothing; Head is the zero value that ItemClothing falls back to.
 */
namespace Assets.Scripts.Models.Items.ItemFactory
{
    public enum WearPoint
    {
        Head,
        Body,
        Legs,
        Feet
    }
}
