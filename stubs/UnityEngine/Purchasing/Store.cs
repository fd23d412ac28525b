// Stand-in for Unity IAP's UnityEngine.Purchasing store types: IStoreListener, IStoreController,
// IExtensionProvider, IStoreExtension, IAppleExtensions, Product, ProductCollection, ProductDefinition,
// ProductMetadata, PurchaseEventArgs and the result/reason enums (billing stand-in; not Unity's code).
// No store is ever initialised here (see UnityPurchasing), so nothing implements the store interfaces.
using System;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    // The products a store offers: none here.
    public class ProductCollection
    {
        public Product WithID(string id) => null;
    }

    public class Product
    {
        public ProductDefinition definition { get; }

        public ProductMetadata metadata { get; }

        public bool availableToPurchase { get; }

        public string transactionID { get; }
    }

    public class ProductDefinition
    {
        public string id { get; }

        public string storeSpecificId { get; }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; }

        public string localizedPriceString { get; }

        public string localizedTitle { get; }

        public string isoCurrencyCode { get; }
    }

    public class PurchaseEventArgs
    {
        private PurchaseEventArgs()
        {
        }

        public Product purchasedProduct { get; }
    }

    public enum PurchaseProcessingResult
    {
        Complete = 0
    }

    public enum PurchaseFailureReason
    {
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable = 0
    }
}
