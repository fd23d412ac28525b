/*
 * Builds a raw-resource item model from JSON, with the craft category fixed to Resource by the
 * constructor. GetModel reads names, display and prefab strings, price, crafting data, stacking
 * limits and recipe. Only when the object has a "conversion" key does it also attach a
 * ConversionOfItem, which holds a converter type and a string-to-int result map.
 */
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemResource : ItemBase
    {
        public string Prefab;
        public bool IsMining;
        /// <summary>
        /// Stays null unless the JSON has a "conversion" entry, so readers must check for null
        /// before using it.
        /// </summary>
        public ConversionOfItem Conversion;

        public ItemResource() : base(null)
        {
            CraftCategory = CraftCategory.Resource;
        }

        public static ItemResource GetModel(JSONObject jsonObj)
        {
            var itemResource = new ItemResource()
                                   {
                                       Names = jsonObj.GetListStringField("names"),
                                       LocalizedName = jsonObj.GetStringField("localized_name", string.Empty),
                                       Icon = jsonObj.GetStringField("icon", string.Empty),
                                       Prefab = jsonObj.GetStringField("prefab", string.Empty),
                                   };
            string localizedType = jsonObj.GetStringField("localized_type", string.Empty);
            if (!string.IsNullOrEmpty(localizedType))
                itemResource.LocalizedType = localizedType;

            itemResource.ShopPrice = new LockedInt { Value = jsonObj.GetIntField("shop_price", 0) };
            itemResource.CraftTime = jsonObj.GetFloatField("craft_time", 0F);
            itemResource.CraftPointsToLearn = jsonObj.GetFloatField("craft_points_to_learn", 0F);
            itemResource.NeedWorkbench = jsonObj.GetBoolField("need_workbench", false);
            // Stacking settings: is_stackable falls back to false and max_in_slot to 0 when the
            // keys are absent.
            itemResource.IsStackable = jsonObj.GetBoolField("is_stackable", false);
            itemResource.MaxInSlot = jsonObj.GetIntField("max_in_slot", 0);
            itemResource.Recipe = jsonObj.GetDictStringInt("recipe");

            // The nested object supplies converter_type and the convert_result map; a missing
            // "conversion" key is not an error and simply leaves Conversion unset.
            if (jsonObj.HasField("conversion"))
            {
                JSONObject conversionObj = jsonObj["conversion"];
                itemResource.Conversion = new ConversionOfItem()
                {
                    ConverterType = conversionObj.GetStringField("converter_type", string.Empty),
                    ConvertResult = conversionObj.GetDictStringInt("convert_result")
                };
            }
            return itemResource;
        }
    }
}
