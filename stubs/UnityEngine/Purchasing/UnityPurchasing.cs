// Stand-in for Unity IAP's UnityEngine.Purchasing UnityPurchasing, ConfigurationBuilder,
// StandardPurchasingModule, IDs, GooglePlay, AppleAppStore and ProductType (billing stand-in; not Unity's
// code). The store initialises with the products the game adds, priced from the store's price list
// (Prices, in USD, set by the host as a store's console would be); nothing is ever paid: every purchase
// fails (see StandInStoreController).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        // Stand-in only: the store's price of each product id; a product without one is not for sale.
        public static readonly Dictionary<string, decimal> Prices = new Dictionary<string, decimal>();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitialized(new StandInStoreController(listener, builder.Products), new StandInExtensionProvider());
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> Products = new List<Product>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            UnityPurchasing.Prices.TryGetValue(id, out decimal price);
            Products.Add(new Product(new ProductDefinition(id, storeIDs.For(GooglePlay.Name) ?? id), new ProductMetadata(price, id), UnityPurchasing.Prices.ContainsKey(id)));
            return this;
        }
    }

    public class StandardPurchasingModule
    {
        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    // A product's id in each store, by store name.
    public class IDs : IEnumerable
    {
        private readonly Dictionary<string, string> _ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                _ids[store] = id;
            }
        }

        internal string For(string store) => _ids.TryGetValue(store, out string id) ? id : null;

        IEnumerator IEnumerable.GetEnumerator() => _ids.GetEnumerator();
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public enum ProductType
    {
        Consumable = 0,
        NonConsumable = 1
    }
}
