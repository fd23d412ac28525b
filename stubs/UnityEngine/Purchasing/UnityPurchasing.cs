// Stand-in for Unity IAP's UnityEngine.Purchasing UnityPurchasing, ConfigurationBuilder,
// StandardPurchasingModule, IDs, GooglePlay, AppleAppStore and ProductType (billing stand-in; not Unity's
// code). There is no store here and nothing can be bought: initialising always fails with
// PurchasingUnavailable, so no store controller exists and no purchase is ever reported as paid.
using System.Collections;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
        }
    }

    public class ConfigurationBuilder
    {
        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        // No store to offer the product to.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) => this;
    }

    public class StandardPurchasingModule
    {
        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    // A product's id in each store, by store name (no store to tell them to here).
    public class IDs : IEnumerable
    {
        public void Add(string id, params string[] stores)
        {
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            yield break;
        }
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
