/*
 * Save form of what a slot holds: item name, count, ammo count, condition and fluid amount.
 * GetSerializedJson always writes all five keys, and the constructor reads the same key names
 * back.
 */
namespace Assets.Scripts.Models.SaveModels
{
    using Assets.Scripts.Tools.WorkWithFiles;

    public class ItemHolderSaveModel
    {
        public string ItemName;

        public int Amount;

        public int AmmoAmount;

        public float Condition;

        public float FluidAmount;

        public ItemHolderSaveModel()
        {
        }

        /// <summary>
        /// Each key is read with a default argument: string.Empty for the name, 0 for the counts
        /// and 0f for the floats.
        /// </summary>
        public ItemHolderSaveModel(JSONObject jsonObj)
        {
            ItemName = MyJsonHelper.GetStringField(jsonObj, "ItemName", string.Empty);
            Amount = MyJsonHelper.GetIntField(jsonObj, "Amount", 0);
            AmmoAmount = MyJsonHelper.GetIntField(jsonObj, "AmmoAmount", 0);
            Condition = MyJsonHelper.GetFloatField(jsonObj, "Condition", 0f);
            FluidAmount = MyJsonHelper.GetFloatField(jsonObj, "FluidAmount", 0f);
        }

        public JSONObject GetSerializedJson()
        {
            var returnObjJson = new JSONObject();
            returnObjJson.AddField("ItemName", ItemName);
            returnObjJson.AddField("Amount", Amount);
            returnObjJson.AddField("AmmoAmount", AmmoAmount);
            returnObjJson.AddField("Condition", Condition);
            returnObjJson.AddField("FluidAmount", FluidAmount);
            return returnObjJson;
        }
    }
}
