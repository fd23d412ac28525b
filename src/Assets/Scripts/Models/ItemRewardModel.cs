/*
 * Holds an item name and amount, read from the JSON fields "item_name" and "amount" when
 * constructed.
 */
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models
{
    public class ItemRewardModel
    {
        public ItemRewardModel(JSONObject json)
        {
            ItemName = MyJsonHelper.GetStringField(json, "item_name");
            Amount = MyJsonHelper.GetIntField(json, "amount");
        }

        public string ItemName { get; set; }
        public int Amount { get; set; }
    }
}
