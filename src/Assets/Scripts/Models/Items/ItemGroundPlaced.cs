/*
 * Base for items set down in the world; each one starts as selectable.
 */
namespace Assets.Scripts.Models.Items
{
    public class ItemGroundPlaced : ItemBase
    {
        public string TemplatePrefab;

        public ItemGroundPlaced() : base()
        {
            IsSelectable = true;
        }
    }
}
