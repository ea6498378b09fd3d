// Stand-ins for the game's online services: Unity Ads (UnityEngine.Advertisements: no ads are served,
// a placeholder ad "plays" to the end at once), Unity IAP (UnityEngine.Purchasing: the store knows the
// configured products but every purchase is declined, nothing is granted), Social / Game Center /
// Google Play Games (sign-in succeeds once Play Games is activated, scores and achievements are kept
// in memory and printed) and XR settings (the device name is only recorded).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool initialized, testMode;
        // Result every shown ad reports; a test may set Skipped or Failed.
        public static ShowResult nextResult = ShowResult.Finished;
        // Placements shown, in order.
        public static List<string> shown = new List<string>();

        /// <summary>
        /// The game id is ignored and initialization finishes at once. Unity Ads initializes
        /// asynchronously.
        /// </summary>
        public static void Initialize(string gameId, bool testMode) { initialized = true; Advertisement.testMode = testMode; }

        /// <summary>
        /// Every placement id is ready as soon as Initialize has run. Unity Ads reports ready only
        /// once an ad for that placement has loaded.
        /// </summary>
        public static bool IsReady(string placementId) { return initialized; }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[Ads] Show " + placementId + " -> " + nextResult);
            shown.Add(placementId);
            if (options != null && options.resultCallback != null) options.resultCallback(nextResult);
        }

        public static class Banner
        {
            public static bool showing;

            /// <summary>
            /// Nothing is loaded or drawn; only the flag is set. The placement id of the next
            /// overload is ignored too.
            /// </summary>
            public static void Show() { showing = true; }
            public static void Show(string placementId) { showing = true; }
            /// <summary>
            /// The destroy argument is ignored; the banner is only marked hidden.
            /// </summary>
            public static void Hide(bool destroy) { showing = false; }
        }

        internal static void Reset()
        {
            initialized = testMode = false;
            nextResult = ShowResult.Finished;
            shown.Clear();
            Banner.showing = false;
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    using UnityEngine.Purchasing.Extension;

    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, UserCancelled, PaymentDeclined, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
        public ProductType type;

        public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;

        public Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class ProductCollection
    {
        public Product[] all;

        public ProductCollection(Product[] all) { this.all = all; }

        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;

        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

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

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // The store of the last Initialize; tests get products from it: controller.products.WithID(id).
        public static IStoreController controller;

        /// <summary>
        /// OnInitialized is called before Initialize returns, unlike Unity IAP, which reports
        /// later, asynchronously. The products come straight from the builder's definitions, with
        /// no store lookup, and each is available to purchase.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.definitions.Select(d => new Product(d)).ToArray();
            var store = new Store(listener, new ProductCollection(products));
            controller = store;
            listener.OnInitialized(store, store);
        }

        internal static void Reset() { controller = null; }

        // Controller, extension provider and Apple extension in one: every purchase is declined,
        // restoring finds nothing.
        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;

            public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("[Store] InitiatePurchase " + product.definition.id + " -> PaymentDeclined");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

            public void RestoreTransactions(Action<bool> callback) { callback?.Invoke(false); }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated;

        public void Authenticate(Action<bool> callback)
        {
            // Before PlayGamesPlatform.Activate the default platform answers: it has no Play Games account.
            authenticated = Social.succeed && GooglePlayGames.PlayGamesPlatform.active;
            Debug.Log("[Social] Authenticate " + authenticated);
            callback?.Invoke(authenticated);
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform { }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        // Answer given to every callback; a test may set false.
        public static bool succeed = true;
        public static LocalUser localUser = new LocalUser();
        // Every reported score per board and the last progress per achievement (recorded even when
        // the answer is false).
        public static Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();
        public static Dictionary<string, double> progress = new Dictionary<string, double>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("[Social] ReportScore " + board + " " + score);
            if (!scores.TryGetValue(board, out var list)) scores[board] = list = new List<long>();
            list.Add(score);
            callback?.Invoke(succeed);
        }

        public static void ReportProgress(string achievementId, double value, Action<bool> callback)
        {
            Debug.Log("[Social] ReportProgress " + achievementId + " " + value);
            progress[achievementId] = value;
            callback?.Invoke(succeed);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("[Social] ShowLeaderboardUI");
            foreach (var board in scores)
                Debug.Log("[Social]   " + board.Key + ": " + string.Join(", ", board.Value));
        }

        internal static void Reset()
        {
            succeed = true;
            localUser = new LocalUser();
            scores.Clear();
            progress.Clear();
            GooglePlayGames.PlayGamesPlatform.Reset();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool active;

        public static void Activate() { active = true; }

        internal static void Reset() { active = false; }
    }
}

namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static string loadedDeviceName = "";
        public static bool enabled;

        // The name is reported as given, "None" included.
        public static void LoadDeviceByName(string deviceName) { loadedDeviceName = deviceName; }

        internal static void Reset() { loadedDeviceName = ""; enabled = false; }
    }
}
