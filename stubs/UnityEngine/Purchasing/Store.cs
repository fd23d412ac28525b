// Stand-in for Unity IAP's UnityEngine.Purchasing store types: IStoreListener, IStoreController,
// IExtensionProvider, IStoreExtension, IAppleExtensions, Product, ProductCollection, ProductDefinition,
// ProductMetadata, PurchaseEventArgs and the result/reason enums (billing stand-in; not Unity's code).
// The store (StandInStoreController) answers every purchase as failed: nothing is ever paid, unless a
// test itself calls Pay.
using System;
using System.Collections.Generic;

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

    // The products the store offers.
    public class ProductCollection
    {
        private readonly List<Product> _products;

        internal ProductCollection(List<Product> products)
        {
            _products = products;
        }

        public Product WithID(string id) => _products.Find(p => p.definition.id == id);
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.availableToPurchase = availableToPurchase;
        }

        public ProductDefinition definition { get; }

        public ProductMetadata metadata { get; }

        public bool availableToPurchase { get; }

        public string transactionID { get; internal set; }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }

        public string id { get; }

        public string storeSpecificId { get; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(decimal price, string title)
        {
            localizedPrice = price;
            // Holds digits only, with two decimals and a dot, so a price of 1.5 gives "1.50". The
            // store's own string is localized and usually carries the currency sign.
            localizedPriceString = price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            localizedTitle = title;
        }

        public decimal localizedPrice { get; }

        public string localizedPriceString { get; }

        public string localizedTitle { get; }

        /// <summary>
        /// Fixed here whatever the product. In Unity IAP the code comes from the store for the
        /// user's region.
        /// </summary>
        public string isoCurrencyCode => "USD";
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }

        public Product purchasedProduct { get; }
    }

    // The store: a purchase is never paid here, so each one fails.
    public class StandInStoreController : IStoreController
    {
        private readonly IStoreListener _listener;

        internal StandInStoreController(IStoreListener listener, List<Product> products)
        {
            _listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        // Stand-in only, for a test's own call: the product paid, as the store reports it.
        public void Pay(string productId)
        {
            Product product = products.WithID(productId);
            product.transactionID = Guid.NewGuid().ToString("N");
            _listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }

    internal class StandInExtensionProvider : IExtensionProvider
    {
        /// <summary>
        /// Gives null for every extension, so calling RestoreTransactions on the IAppleExtensions
        /// it returns throws NullReferenceException. Unity IAP returns an extension object instead.
        /// </summary>
        public T GetExtension<T>() where T : IStoreExtension => default(T);
    }

    public enum PurchaseProcessingResult
    {
        Complete = 0
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined = 3
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable = 0
    }
}
