/*
 * Describes one in-app money pack read from a JSON entry: its names, one product id per store,
 * default price tag, icon, tag and the amount of money it grants, kept in a LockedInt.
 */
namespace Assets.Scripts.Models.ShopModels
{
    using Assets.Scripts.Tools.LockedData;
    using UnityEngine.Purchasing;

    public class ShopItemMoneyModel
    {
        public string InnerName;

        public string LocalizedName;

        public ProductType ProductType;

        public string GooglePlayId;

        public string AppStoreId;

        public string AmazoneId;

        public float DefaultPriceTag;

        public string Icon;

        public string Tag;

        public int PlusPercent;

        public int RegularAmount;

        public int Amount;

        public LockedInt MoneyToAdd = new LockedInt();

        public ShopItemMoneyModel(JSONObject json)
        {
            InnerName = json["inner_name"].str;
            LocalizedName = json["localized_name"].str;
            // Only the exact string "consumable" gives ProductType.Consumable; any other value,
            // including the same word with different casing, makes the product non-consumable.
            if (json["product_type"].str == "consumable")
            {
                ProductType = ProductType.Consumable;
            }
            else
            {
                ProductType = ProductType.NonConsumable;
            }

            GooglePlayId = json["google_play_id"].str;
            AppStoreId = json["app_store_id"].str;
            AmazoneId = json["amazone_id"].str;
            Icon = json["icon"].str;
            Tag = json["tag"].str;
            DefaultPriceTag = json["default_price_tag"].n;
            // The JSON number arrives as a float, and the cast truncates it toward zero, so 99.9
            // becomes 99.
            MoneyToAdd.Value = (int)json["money_to_add"].n;
        }
    }
}
