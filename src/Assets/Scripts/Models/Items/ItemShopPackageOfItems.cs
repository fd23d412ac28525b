/*
 * Describes a shop bundle read from JSON. GetModel fills names, localized name, description, icon
 * and price, and marks the item as a package. It then loads a map of bundled item keys to
 * quantities. The constructor sets neither a craft nor an item category.
 */
using System.Collections.Generic;
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemShopPackageOfItems : ItemBase
    {
        /// <summary>
        /// Keys name the bundled items and values give their counts, e.g. {"wood_plank": 5} means
        /// five planks.
        /// </summary>
        public Dictionary<string, int> ItemsInPackage;
        public ItemShopPackageOfItems() : base(null)
        {
        }

        public static ItemShopPackageOfItems GetModel(JSONObject jsonObj)
        {
            var itemPackage = new ItemShopPackageOfItems()
                                   {
                                       Names = jsonObj.GetListStringField("names"),
                                       LocalizedName = jsonObj.GetStringField("localized_name", string.Empty),
                                       Description = jsonObj.GetStringField("description", string.Empty),
                                       Icon = jsonObj.GetStringField("icon", string.Empty),
                                   };
            string localizedType = jsonObj.GetStringField("localized_type", string.Empty);
            if (!string.IsNullOrEmpty(localizedType))
                itemPackage.LocalizedType = localizedType;

            itemPackage.ShopPrice = new LockedInt { Value = jsonObj.GetIntField("shop_price", 0) };
            // IsPackage is forced true here rather than read from the JSON.
            itemPackage.IsPackage = true;

            // The contents come from "items_in_package".
            itemPackage.ItemsInPackage = jsonObj.GetDictStringInt("items_in_package");

            return itemPackage;
        }
    }
}
