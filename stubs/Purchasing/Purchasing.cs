// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service that cannot be had here; it answers unpaid,
// a second after it is asked (the store's own dialog), as a real store answers later, never within the call.
using System;
using System.Collections.Generic;
using DG.Tweening;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, UserCancelled, PaymentDeclined, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public record ProductDefinition(string id, ProductType type);

    public record ProductMetadata(string localizedPriceString);

    public record Product(ProductDefinition definition, ProductMetadata metadata);

    public record ProductCollection(Product[] all);

    public class PurchaseEventArgs(Product PurchasedProduct)
    {
        public Product purchasedProduct { get; } = PurchasedProduct;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController Controller, IExtensionProvider Extensions);
        void OnInitializeFailed(InitializationFailureReason Error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs E);
        void OnPurchaseFailed(Product I, PurchaseFailureReason P);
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
            Listener.OnInitialized(Store, Store);
        }
    }

    // The store: every product it was given costs $0.99, no payment ever goes through, nothing is owned.
    internal class UnpaidStore(IStoreListener Listener, List<ProductDefinition> Definitions)
        : IStoreController, IExtensionProvider, IAppleExtensions
    {
        public ProductCollection products { get; } =
            new ProductCollection(Definitions.ConvertAll(D => new Product(D, new ProductMetadata("$0.99"))).ToArray());

        public void InitiatePurchase(string ProductId)
        {
            Product Item = Array.Find(products.all, P => P.definition.id == ProductId);
            Later(() => Listener.OnPurchaseFailed(Item ?? new Product(new ProductDefinition(ProductId, ProductType.Consumable), new ProductMetadata("")),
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
