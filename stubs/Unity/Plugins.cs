// Stand-ins for the plug-ins that the scripts use: Unity Ads (UnityEngine.Advertisements), Unity IAP
// (UnityEngine.Purchasing) and Google Play Games (GooglePlayGames). Not those services: plain replacements that
// let the scripts run. Ads are always ready and report a video finished. The store answers every purchase unpaid;
// only a test's own call to StandInStore.PayNextPurchase makes the next one paid. Play Games signs in the player
// named by PLAY_GAMES_USER ("email id") and refuses when it is unset.
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.Purchasing.Extension;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) => true;
        public static void Show(string placementId, ShowOptions showOptions) => showOptions.resultCallback?.Invoke(ShowResult.Finished);
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class IDs : IEnumerable
    {
        readonly Dictionary<string, string[]> ids = new();
        public void Add(string id, params string[] stores) => ids[id] = stores;
        public IEnumerator GetEnumerator() => ids.GetEnumerator();
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new();
        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new();
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore { listener = listener, products = builder.products };
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store: unpaid, unless a test has called PayNextPurchase.</summary>
    public class StandInStore : IStoreController, IExtensionProvider
    {
        static bool paid;
        internal IStoreListener listener;
        public ProductCollection products { get; internal set; }

        public static void PayNextPurchase() => paid = true;

        public void InitiatePurchase(Product product)
        {
            if (!paid) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
            paid = false;
            listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder RequestEmail() => this;
            public PlayGamesClientConfiguration Build() => new();
        }
    }
}

namespace GooglePlayGames
{
    public static class PlayGamesPlatform
    {
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }
        public static void Activate() => Social.localUser = new PlayGamesLocalUser();
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        public string Email, id;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            var user = Environment.GetEnvironmentVariable("PLAY_GAMES_USER")?.Split(' ');
            authenticated = user?.Length == 2;
            if (authenticated) { Email = user[0]; id = user[1]; }
            callback(authenticated);
        }
    }
}
