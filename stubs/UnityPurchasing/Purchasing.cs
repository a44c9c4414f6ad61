// Stand-in for Unity IAP (UnityEngine.Purchasing) and the store behind it. There is no store
// account here: every product the game configures is on sale, and a purchase goes unpaid (the
// store answers PaymentDeclined) unless a test has set StoreStandIn.Paid; a paid one is delivered
// with a receipt in Unity IAP's JSON wrapper.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }

        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }

        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get { return true; } }

        /// <summary>The receipt of the product's last purchase, null before one.</summary>
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly Dictionary<string, Product> mProducts = new Dictionary<string, Product>();

        internal void Add(Product product) { mProducts[product.definition.id] = product; }

        internal int Count { get { return mProducts.Count; } }

        public Product WithID(string id)
        {
            Product product;
            return mProducts.TryGetValue(id, out product) ? product : null;
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; private set; }
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection Products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new Product(new ProductDefinition(id, type)));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>The store answers at once: ready with the configured products, or none to sell.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.Products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var store = new StoreStandIn(listener, builder.Products);
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store: unpaid unless a test says otherwise.</summary>
    public sealed class StoreStandIn : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener mListener;

        internal StoreStandIn(IStoreListener listener, ProductCollection products)
        {
            mListener = listener;
            this.products = products;
        }

        /// <summary>Set only by a test: the store then takes payment for each purchase.</summary>
        public static bool Paid { get; set; }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            if (!Paid)
            {
                mListener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            string transactionId = Guid.NewGuid().ToString("N");
            string payload = JsonSerializer.Serialize(new Dictionary<string, string> { { "productId", product.definition.id }, { "transactionId", transactionId } });
            product.receipt = JsonSerializer.Serialize(new Dictionary<string, string> { { "Store", "StoreStandIn" }, { "TransactionID", transactionId }, { "Payload", payload } });
            mListener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        /// <summary>The game has granted the purchase; this store keeps no unfinished transactions to close.</summary>
        public void ConfirmPendingPurchase(Product product) { }
    }
}
