// Stand-in for the in-app billing SDK (UnityEngine.Purchasing), for Purchaser. It initialises at once
// with the products the builder was given and reports a price for each. A purchase answers unpaid
// (OnPurchaseFailed); only a test's own call to TestStore.ApproveNextPurchase lets the next one through.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, Unknown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
        public ProductType type;
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        internal List<Product> all;
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        /// <summary>
        /// The module argument is ignored and every call returns a new empty builder; in the real
        /// SDK the builder is set up from the module it is given.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Each product gets the same fixed price string and is always marked purchasable,
            // whereas the real SDK takes each product's price and availability from the store.
            var store = new TestStore(listener, builder.definitions.Select(d =>
                new Product { definition = d, metadata = new ProductMetadata { localizedPriceString = "$0.99" }, availableToPurchase = true }));
            listener.OnInitialized(store, store);
        }
    }

    public class TestStore : IStoreController, IExtensionProvider
    {
        static bool approveNext;
        readonly IStoreListener listener;
        public ProductCollection products { get; }

        internal TestStore(IStoreListener listener, IEnumerable<Product> all)
        {
            this.listener = listener;
            products = new ProductCollection { all = all.ToList() };
        }

        /// <summary>For tests only: the next purchase goes through.</summary>
        public static void ApproveNextPurchase() => approveNext = true;

        public void InitiatePurchase(Product product)
        {
            if (!approveNext)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            approveNext = false;
            listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }
    }
}
