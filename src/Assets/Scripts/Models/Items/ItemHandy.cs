/*
 * Base for items held in hand; each starts selectable.
 */
namespace Assets.Scripts.Models.Items
{
    public class ItemHandy : ItemBase
    {
        public string InHandPrefab;

        public ItemHandy() : base()
        {
            IsSelectable = true;
        }
    }
}
