// Stand-in for Unity IAP's store entry points (UnityEngine.Purchasing: UnityPurchasing, ConfigurationBuilder, StandardPurchasingModule, IStoreListener, IStoreController, IExtensionProvider), written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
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
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
    }

    public class StandardPurchasingModule
    {
        /// <summary>
        /// Stand-in only, for tests: when true, purchases are paid (ProcessPurchase); otherwise
        /// every purchase is declined (OnPurchaseFailed with PaymentDeclined).
        /// </summary>
        public static bool PayForTests;

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product(id));
            return this;
        }
    }

    /// <summary>
    /// A local store: it initialises on a later frame with the products the builder got, and
    /// answers each purchase on a later frame.
    /// </summary>
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StoreController(listener, new ProductCollection(builder.products.ToArray()));
            LaterFrame.Call(() => listener.OnInitialized(controller, controller));
        }
    }

    internal class StoreController : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener _listener;

        internal StoreController(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(string productId)
        {
            Product product = products.WithID(productId);
            bool pay = StandardPurchasingModule.PayForTests;
            LaterFrame.Call(() =>
            {
                if (pay)
                {
                    _listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            });
        }
    }
}
