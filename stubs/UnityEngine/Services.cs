// Stand-in for the platform services in the UnityEngine namespaces: Social / UnityEngine.SocialPlatforms
// (sign-in signs in the local account, whose id is made once and kept in the data folder), UnityEngine.Purchasing
// (a store that initializes but answers every purchase unpaid), UnityEngine.Advertisements and
// UnityEngine.Monetization (ads are always ready; showing one finishes at once and reports ShowResult.Finished
// through the callback).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // The one account of this device, shared by every sign-in service: its id is made on the first sign-in and kept
    // in a file under Application.persistentDataPath, so each data folder is one player.
    internal static class LocalAccount
    {
        private const string FileName = "LocalAccount.txt";

        internal static string Id
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, FileName);
                string id = File.Exists(path) ? File.ReadAllText(path).Trim() : "";
                if (id.Length == 0)
                {
                    id = Guid.NewGuid().ToString("N");
                    Directory.CreateDirectory(Application.persistentDataPath);
                    File.WriteAllText(path, id);
                }
                return id;
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
    }

    // The local account: authentication succeeds at once; the id is empty until then, as a platform's is.
    internal sealed class LocalAccountUser : ILocalUser
    {
        private bool m_Authenticated;

        public string id { get { return m_Authenticated ? LocalAccount.Id : ""; } }

        public void Authenticate(Action<bool> callback)
        {
            m_Authenticated = true;
            Debug.Log("Social: signed in as " + id + ".");
            if (callback != null) callback(true);
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        private static readonly ILocalUser s_LocalUser = new LocalAccountUser();

        public static ILocalUser localUser { get { return s_LocalUser; } }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable = 0, NonConsumable = 1 }

    public enum PurchaseProcessingResult { Complete = 0 }

    // The stand-in store always initializes, so no failure reason is ever reported.
    public enum InitializationFailureReason { }

    public enum PurchaseFailureReason { PaymentDeclined = 5 }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; private set; }
        internal ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string priceString) { localizedPriceString = priceString; }
        public string localizedPriceString { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        private readonly List<Product> m_Products;

        internal ProductCollection(List<Product> products) { m_Products = products; }

        // The product configured with this id, or null when the store does not know it.
        public Product WithID(string id)
        {
            for (int i = 0; i < m_Products.Count; i++) if (m_Products[i].definition.id == id) return m_Products[i];
            return null;
        }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return s_Instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // The stand-in store lists the configured products at a nominal price (as a test store does, "$0.01")
        // and reports every purchase as declined: ProcessPurchase is never called.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = new List<Product>();
            foreach (ProductDefinition d in builder.m_Products)
                products.Add(new Product(d, new ProductMetadata("$0.01")));
            listener.OnInitialized(new DecliningStoreController(listener, new ProductCollection(products)), new NoExtensions());
        }

        private sealed class NoExtensions : IExtensionProvider { }

        private sealed class DecliningStoreController : IStoreController
        {
            private readonly IStoreListener m_Listener;
            private readonly ProductCollection m_Products;

            public DecliningStoreController(IStoreListener listener, ProductCollection products)
            {
                m_Listener = listener;
                m_Products = products;
            }

            public ProductCollection products { get { return m_Products; } }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("Purchasing: the store declined the payment for " + (product != null ? product.definition.id : "null") + ".");
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady(string placementId) { return true; }
    }
}

namespace UnityEngine.Monetization
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

    public delegate void ShowAdFinishCallback(ShowResult finishState);

    public class PlacementContent
    {
        internal PlacementContent() { }
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        internal ShowAdPlacementContent() { }

        public void Show() { Show((ShowAdFinishCallback)null); }

        // The ad plays to its end at once: the callback hears Finished.
        public void Show(ShowAdFinishCallback finishCallback)
        {
            if (finishCallback != null) finishCallback(ShowResult.Finished);
        }
    }

    public static class Monetization
    {
        public static void Initialize(string gameId, bool testMode) { }

        public static bool IsReady(string placementId) { return true; }

        public static PlacementContent GetPlacementContent(string placementId)
        {
            return new ShowAdPlacementContent();
        }
    }
}
