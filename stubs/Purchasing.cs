// Stand-in for the Unity in-app purchasing store. Initialize answers at once with the products
// the builder was given. It answers unpaid: every purchase fails, unless a test's own call has set
// paysForTest. The Apple restore finds nothing to restore.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    /// <summary>
    /// A product's id in each store.
    /// </summary>
    public class IDs : IEnumerable
    {
        internal readonly Dictionary<string, string> idInStore = new Dictionary<string, string>();

        public void Add(string id, string store)
        {
            idInStore[store] = id;
        }

        public IEnumerator GetEnumerator() => idInStore.GetEnumerator();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Only the Google Play id is used as storeSpecificId, falling back to the plain id.
            // Unity instead picks the id given for the store actually in use.
            string storeSpecificId = storeIDs.idInStore.TryGetValue(GooglePlay.Name, out string inStore) ? inStore : id;
            products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeSpecificId } });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;

        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        internal List<Product> all;

        public Product WithID(string id) => all.Find(product => product.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Only a test sets this; then purchases go through.
        /// </summary>
        public static bool paysForTest;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = new ProductCollection { all = builder.products } };
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;

            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product product)
            {
                // The value that ProcessPurchase returns is ignored here. In Unity, Pending keeps
                // the purchase open until the app confirms it.
                if (paysForTest)
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            public void RestoreTransactions(Action<bool> callback)
            {
                // This stub always answers false. In Unity, false marks a failed restore, and a
                // successful restore with nothing to restore gives true.
                callback(false);
            }
        }
    }
}
