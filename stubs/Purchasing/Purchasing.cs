// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service that cannot be had here; it answers unpaid,
// a second after it is asked (the store's own dialog), as a real store answers later, never within the call.
using System;
using System.Collections.Generic;
using DG.Tweening;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// UnityPurchasing.Initialize hands back an UnpaidStore that serves as the controller, the
    /// extension provider and the Apple extension. Every purchase fails through OnPurchaseFailed
    /// and every restore answers false, each delivered by a one-second unscaled DOTween sequence,
    /// so never inside the call. An unknown product id fails as ProductUnavailable with a product
    /// made up for it, and a known one fails as PaymentDeclined.
    /// </summary>
    public enum ProductType { Consumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public enum InitializationFailureReason { }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductDefinition(string Id, ProductType Type) { id = Id; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }
        public ProductMetadata(string LocalizedPriceString) { localizedPriceString = LocalizedPriceString; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public Product(ProductDefinition Definition, ProductMetadata Metadata) { definition = Definition; metadata = Metadata; }
    }

    public class ProductCollection
    {
        public Product[] all { get; }
        public ProductCollection(Product[] All) { all = All; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        public PurchaseEventArgs(Product PurchasedProduct) { purchasedProduct = PurchasedProduct; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController Controller, IExtensionProvider Extensions);
        void OnInitializeFailed(InitializationFailureReason Error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs Args);
        void OnPurchaseFailed(Product Item, PurchaseFailureReason Reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string ProductId);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> Callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule m_Instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return m_Instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule Module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string Id, ProductType Type)
        {
            m_Products.Add(new ProductDefinition(Id, Type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener Listener, ConfigurationBuilder Builder)
        {
            var Store = new UnpaidStore(Listener, Builder.m_Products);
            // OnInitialized runs inside Initialize here, unlike Unity IAP, which reports
            // initialization later and asynchronously.
            Listener.OnInitialized(Store, Store);
        }
    }

    // The store: every product it was given costs $0.99, no payment ever goes through, nothing is owned.
    internal class UnpaidStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener m_Listener;

        public ProductCollection products { get; }

        public UnpaidStore(IStoreListener Listener, List<ProductDefinition> Definitions)
        {
            m_Listener = Listener;
            products = new ProductCollection(Definitions.ConvertAll(Definition => new Product(Definition, new ProductMetadata("$0.99"))).ToArray());
        }

        public void InitiatePurchase(string ProductId)
        {
            Product Item = Array.Find(products.all, Candidate => Candidate.definition.id == ProductId);
            Later(() => m_Listener.OnPurchaseFailed(Item ?? new Product(new ProductDefinition(ProductId, ProductType.Consumable), new ProductMetadata("")),
                Item == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T Extension ? Extension : default;
        }

        // Nothing was ever bought, so nothing comes back: the restore answers false.
        public void RestoreTransactions(Action<bool> Callback)
        {
            Later(() => Callback(false));
        }

        // The answer a second later on the unscaled clock (the player's reset drops one still pending).
        static void Later(Action Answer)
        {
            DOTween.Sequence().AppendInterval(1).SetUpdate(true).OnComplete(() => Answer());
        }
    }
}
