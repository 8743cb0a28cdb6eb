// Stand-in for the console store's SDK (not the real one). It is a billing service, so it answers
// unpaid: no receipts, no products, no purchases. Game data is kept in a file beside the engine's
// prefs; the local user's id comes from the environment setting GAME_USER_ID. Answers that would
// come from the store's server arrive on a later frame; the local user's info arrives at once.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class OuyaSDK
{
    public class Purchasable { public string productId; }
    public class Product { public string identifier, currencyCode; public float localPrice; }
    public class Receipt { public string identifier; public DateTime purchaseDate; public float localPrice; }
    public class GamerInfo { public string uuid, username; }

    public interface IRequestGamerInfoListener
    {
        void RequestGamerInfoOnSuccess(GamerInfo gamerInfo);
        void RequestGamerInfoOnFailure(int errorCode, string errorMessage);
        void RequestGamerInfoOnCancel();
    }
    public interface IRequestProductsListener
    {
        void RequestProductsOnSuccess(List<Product> products);
        void RequestProductsOnFailure(int errorCode, string errorMessage);
        void RequestProductsOnCancel();
    }
    public interface IRequestPurchaseListener
    {
        void RequestPurchaseOnSuccess(Product product);
        void RequestPurchaseOnFailure(int errorCode, string errorMessage);
        void RequestPurchaseOnCancel();
    }
    public interface IRequestReceiptsListener
    {
        void RequestReceiptsOnSuccess(List<Receipt> receipts);
        void RequestReceiptsOnFailure(int errorCode, string errorMessage);
        void RequestReceiptsOnCancel();
    }

    /// <summary>Error code for "the store is not there"; not -1, which the game retries.</summary>
    public const int STORE_UNAVAILABLE = 2001;

    static readonly List<IRequestGamerInfoListener> gamerInfoListeners = new List<IRequestGamerInfoListener>();
    static readonly List<IRequestProductsListener> productsListeners = new List<IRequestProductsListener>();
    static readonly List<IRequestPurchaseListener> purchaseListeners = new List<IRequestPurchaseListener>();
    static readonly List<IRequestReceiptsListener> receiptsListeners = new List<IRequestReceiptsListener>();
    static readonly List<Receipt> receipts = new List<Receipt>();
    static readonly List<KeyValuePair<int, Action>> fromServer = new List<KeyValuePair<int, Action>>();
    static Courier courier;

    /// <summary>Delivers the server's answers on the frame after the request.</summary>
    class Courier : MonoBehaviour
    {
        void Update()
        {
            var due = fromServer.FindAll(a => a.Key < Time.frameCount);
            fromServer.RemoveAll(a => a.Key < Time.frameCount);
            foreach (var a in due) a.Value();
        }
    }

    static void Later(Action a)
    {
        if (!courier) courier = new GameObject("OuyaSDK").AddComponent<Courier>();
        fromServer.Add(new KeyValuePair<int, Action>(Time.frameCount, a));
    }

    static string DataFile { get { return Path.Combine(Application.persistentDataPath, "gamedata.txt"); } }

    public static string getGameData(string key)
    {
        string v;
        return UnityEngine.PlayerPrefs.Read(DataFile).TryGetValue(key, out v) ? v : null;
    }
    public static void putGameData(string key, string value) { UnityEngine.PlayerPrefs.Write(DataFile, key, value); }

    public static void registerRequestGamerInfoListener(IRequestGamerInfoListener l) { gamerInfoListeners.Add(l); }
    public static void registerRequestProductsListener(IRequestProductsListener l) { productsListeners.Add(l); }
    public static void registerRequestPurchaseListener(IRequestPurchaseListener l) { purchaseListeners.Add(l); }
    public static void registerRequestReceiptsListener(IRequestReceiptsListener l) { receiptsListeners.Add(l); }

    public static bool isIAPInitComplete() { return true; }

    public static void requestGamerInfo()
    {
        string id = Environment.GetEnvironmentVariable("GAME_USER_ID");
        var info = new GamerInfo { uuid = string.IsNullOrEmpty(id) ? "local-user" : id, username = Environment.UserName };
        foreach (var l in gamerInfoListeners.ToArray()) l.RequestGamerInfoOnSuccess(info);
    }

    public static void requestReceipts()
    {
        Later(() => { foreach (var l in receiptsListeners.ToArray()) l.RequestReceiptsOnSuccess(new List<Receipt>(receipts)); });
    }

    public static void requestProducts(List<Purchasable> products)
    {
        Later(() => { foreach (var l in productsListeners.ToArray()) l.RequestProductsOnFailure(STORE_UNAVAILABLE, "store not available"); });
    }

    public static void requestPurchase(Purchasable purchasable)
    {
        Later(() => { foreach (var l in purchaseListeners.ToArray()) l.RequestPurchaseOnFailure(STORE_UNAVAILABLE, "store not available"); });
    }

    /// <summary>For tests only: the store now holds this receipt. Nothing in the game or host calls it.</summary>
    public static void addReceipt(Receipt receipt) { receipts.Add(receipt); }

    /// <summary>For tests: forgets listeners, receipts and pending answers, as a new run starts.</summary>
    public static void reset()
    {
        gamerInfoListeners.Clear(); productsListeners.Clear(); purchaseListeners.Clear(); receiptsListeners.Clear();
        receipts.Clear(); fromServer.Clear(); courier = null;
    }
}
