/*
 * Holds one item name; ListItemBaseSaveModel keeps a list of these.
 */
namespace Assets.Scripts.Models.SaveModels
{
    public class ItemBaseSaveModel
    {
        public string ItemName;
    }
}
