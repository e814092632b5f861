// Stand-in for Unity IAP (UnityEngine.Purchasing), the store billing service. There is no store
// here: it answers unpaid. Initialize offers the products the builder was given, with an empty
// price; every purchase is declined (PaymentDeclined); nothing turns it into a paid answer.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        Unknown
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public class IDs : IEnumerable
    {
        private readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, string store)
        {
            ids[store] = id;
        }

        public IEnumerator GetEnumerator()
        {
            return ids.GetEnumerator();
        }
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// Ignores the product type and the per-store IDs, unlike Unity IAP, which keeps both in
        /// the product's definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            if (products.Find(p => p.id == id) == null)
            {
                products.Add(new ProductDefinition(id, type));
            }
            return this;
        }
    }

    public class ProductDefinition
    {
        public readonly string id;

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString = "";
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        public readonly ProductMetadata metadata = new ProductMetadata();

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        /// <summary>
        /// Always true here. In Unity IAP, this value comes from the store's product data.
        /// </summary>
        public bool availableToPurchase { get { return true; } }

        // Never paid, so never a receipt.
        public string receipt { get { return null; } }
    }

    public class ProductCollection
    {
        private readonly List<Product> products;

        internal ProductCollection(List<Product> products)
        {
            this.products = products;
        }

        public Product WithID(string id)
        {
            return products.Find(p => p.definition.id == id);
        }
    }

    // Never made here: no purchase goes through.
    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product item, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
        void RestoreTransactions(Action<bool> callback);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Calls OnInitialized at once, inside Initialize, unlike Unity IAP, which reports back
            // asynchronously once the store answers.
            var controller = new UnpaidStore(listener, builder.products.ConvertAll(d => new Product(d)));
            listener.OnInitialized(controller, controller);
        }
    }

    // The one store there is: it lists the products and declines every payment.
    internal class UnpaidStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener listener;
        private readonly ProductCollection productCollection;

        internal UnpaidStore(IStoreListener listener, List<Product> products)
        {
            this.listener = listener;
            productCollection = new ProductCollection(products);
        }

        public ProductCollection products { get { return productCollection; } }

        public void InitiatePurchase(Product product)
        {
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>()
        {
            return (T)(object)this;
        }

        /// <summary>
        /// Drops the callback. Unity IAP calls it for Apple's deferred (Ask to Buy) purchases.
        /// </summary>
        public void RegisterPurchaseDeferredListener(Action<Product> callback)
        {
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            // Reports failure at once, where Unity IAP first asks the App Store to restore past
            // purchases.
            callback(false);
        }
    }
}
