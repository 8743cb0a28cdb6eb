/*
 * Checks and sells the full-version unlock through the OUYA SDK. Start registers this object as
 * listener for receipts, purchases, products and gamer info. A coroutine then waits for IAP init
 * and requests receipts and gamer info; answers return through the OnSuccess, OnFailure and
 * OnCancel callbacks in whatever order they arrive. foundFullVersion, returned by IsFullVersion,
 * is set from receipts, a completed purchase, or a value cached with putGameData. Each result
 * refreshes the locked state in GameModesUI and NewModifiersUI, and while still locked a price
 * lookup is sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class OuyaIAP : MonoBehaviour, OuyaSDK.IRequestGamerInfoListener, OuyaSDK.IRequestProductsListener, OuyaSDK.IRequestPurchaseListener, OuyaSDK.IRequestReceiptsListener
{
    public string price = string.Empty;

    public const string IAP_IDENTIFIER = "PartyGolfFullVersion";

    public const string CACHE_KEY = "PartyGolfFullVersion";

    public Text[] texts;

    public Controller controller;

    public static OuyaIAP instance;

    [HideInInspector]
    public bool searchedForFullVersion;

    /// <summary>
    /// Set from gamer info. Until then it is null, which string.Format renders as empty, so the
    /// per-user key ends in a bare underscore.
    /// </summary>
    private string uid;

    private bool foundFullVersion;

    /// <summary>
    /// Set only when a receipts request succeeds with no receipts. It makes GetCachedFullVersion
    /// ignore any cached true.
    /// </summary>
    private bool internetSaidNoFullVersion;

    private bool hasPlayedVersion1Before;

    private void Awake()
    {
        OuyaIAP.instance = this;
    }

    private string CacheKey(bool useUID)
    {
        if (useUID)
        {
            return OuyaSDK.getGameData(string.Format("{0}_{1}", "PartyGolfFullVersion", this.uid));
        }
        return OuyaSDK.getGameData("PartyGolfFullVersion");
    }

    /// <summary>
    /// Writes the same value to both the per-user key and the plain key. bool.ToString stores
    /// "True" or "False".
    /// </summary>
    private void SetCacheKey(bool value)
    {
        OuyaSDK.putGameData(string.Format("{0}_{1}", "PartyGolfFullVersion", this.uid), value.ToString());
        OuyaSDK.putGameData("PartyGolfFullVersion", value.ToString());
        Debug.LogFormat("SetCacheKey {0} to {1}", new object[]
        {
            string.Format("{0}_{1}", "PartyGolfFullVersion", this.uid),
            value.ToString()
        });
    }

    private void Start()
    {
        OuyaSDK.registerRequestReceiptsListener(this);
        OuyaSDK.registerRequestPurchaseListener(this);
        OuyaSDK.registerRequestProductsListener(this);
        OuyaSDK.registerRequestGamerInfoListener(this);
        this.UpdateBuyTexts();
        base.StartCoroutine(this.WaitForInitCompleteAndThenCheck());
    }

    private IEnumerator WaitForInitCompleteAndThenCheck()
    {
        Debug.Log("waiting for isIAPInitComplete");
        // Polls once per frame until the SDK reports IAP ready; receipts and gamer info are
        // requested only after that.
        while (!OuyaSDK.isIAPInitComplete())
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("isIAPInitComplete = true, requesting receipts");
        OuyaSDK.requestReceipts();
        OuyaSDK.requestGamerInfo();
        yield break;
    }

    public void BuyFullVersion()
    {
        // When already unlocked, nothing is requested.
        if (!this.IsFullVersion())
        {
            OuyaSDK.Purchasable purchasable = new OuyaSDK.Purchasable();
            purchasable.productId = "PartyGolfFullVersion";
            OuyaSDK.requestPurchase(purchasable);
        }
    }

    public bool IsFullVersion()
    {
        return this.foundFullVersion;
    }

    public bool HasPlayedVersion1Before()
    {
        return this.hasPlayedVersion1Before;
    }

    public void RequestReceiptsOnSuccess(List<OuyaSDK.Receipt> receipts)
    {
        // A null or empty list counts as a firm "not bought": the cache is overwritten with false,
        // and internetSaidNoFullVersion keeps a stale cached true from counting later. A non-empty
        // list without the matching identifier changes neither foundFullVersion nor the cache.
        if (receipts == null || receipts.Count == 0)
        {
            Debug.Log("no purchases");
            this.foundFullVersion = false;
            this.SetCacheKey(false);
            this.internetSaidNoFullVersion = true;
        }
        else
        {
            foreach (OuyaSDK.Receipt current in receipts)
            {
                if (current.identifier == "PartyGolfFullVersion")
                {
                    Debug.Log(string.Concat(new object[]
                    {
                        "found purchase for ",
                        current.purchaseDate.ToLongDateString(),
                        " ",
                        current.localPrice
                    }));
                    this.SetCacheKey(true);
                    this.foundFullVersion = true;
                    break;
                }
            }
        }
        // Set on success, failure and cancel alike, so it marks that the check finished, not what
        // it found.
        this.searchedForFullVersion = true;
        this.UpdateBuyTextUponReceiptInfo();
    }

    public void RequestReceiptsOnFailure(int errorCode, string errorMessage)
    {
        Debug.Log(string.Concat(new object[]
        {
            "failed to get receipts (",
            errorCode,
            ")",
            errorMessage
        }));
        // Without network receipts the per-user cached value decides. It can only turn the unlock
        // on, never off.
        if (this.GetCachedFullVersion())
        {
            this.foundFullVersion = true;
        }
        this.searchedForFullVersion = true;
        this.UpdateBuyTextUponReceiptInfo();
    }

    public void RequestReceiptsOnCancel()
    {
        Debug.Log("cancelled get receipts");
        this.searchedForFullVersion = true;
        this.UpdateBuyTextUponReceiptInfo();
    }

    public void UpdateBuyTextUponReceiptInfo()
    {
        if (!this.IsFullVersion())
        {
            // The reply arrives in RequestProductsOnSuccess, which stores it in price.
            this.GetPrice();
        }
        GameModesUI.instance.UpdateLocked();
        NewModifiersUI.instance.UpdateLocked();
    }

    public void GetPrice()
    {
        List<OuyaSDK.Purchasable> list = new List<OuyaSDK.Purchasable>();
        OuyaSDK.Purchasable purchasable = new OuyaSDK.Purchasable();
        purchasable.productId = "PartyGolfFullVersion";
        list.Add(purchasable);
        OuyaSDK.requestProducts(list);
    }

    public void RequestPurchaseOnSuccess(OuyaSDK.Product product)
    {
        if (product.identifier == "PartyGolfFullVersion")
        {
            this.foundFullVersion = true;
            this.SetCacheKey(true);
            Debug.Log("purchased full version " + product.identifier);
            this.UpdateBuyTexts();
        }
        else
        {
            Debug.Log("weird error, wrong id " + product.identifier);
        }
    }

    public void RequestPurchaseOnFailure(int errorCode, string errorMessage)
    {
        Debug.Log(string.Concat(new object[]
        {
            "failed to purchase (",
            errorCode,
            ")",
            errorMessage
        }));
        // Error code -1 sends the purchase request again, and each such failure triggers another
        // attempt.
        if (errorCode == -1)
        {
            this.BuyFullVersion();
        }
    }

    public void RequestPurchaseOnCancel()
    {
        Debug.Log("cancelled get purchase");
    }

    public void RequestProductsOnSuccess(List<OuyaSDK.Product> products)
    {
        if (products == null || products.Count == 0)
        {
            Debug.Log("no products... error!");
        }
        else
        {
            foreach (OuyaSDK.Product current in products)
            {
                if (current.identifier == "PartyGolfFullVersion")
                {
                    // Puts the local price before the currency code: 4.99 and USD give "4.99 USD".
                    this.price = string.Format("{1} {0}", current.currencyCode, current.localPrice);
                    this.UpdateBuyTexts();
                    return;
                }
            }
            Debug.Log("strange product info " + products.Count);
        }
    }

    public void RequestProductsOnFailure(int errorCode, string errorMessage)
    {
        Debug.Log(string.Concat(new object[]
        {
            "failed to get price (",
            errorCode,
            ")",
            errorMessage
        }));
        // Same retry on -1 as for purchases.
        if (errorCode == -1)
        {
            this.GetPrice();
        }
    }

    public void RequestProductsOnCancel()
    {
        Debug.Log("cancelled getting price");
    }

    public void RequestGamerInfoOnSuccess(OuyaSDK.GamerInfo gamerInfo)
    {
        this.uid = gamerInfo.uuid;
        // A stored PlayedVersion1Before answer wins. Otherwise any non-empty per-user cache value,
        // true or false, marks an earlier player, and the result is stored so later runs reuse it.
        if (OuyaSDK.getGameData("PlayedVersion1Before") != null)
        {
            this.hasPlayedVersion1Before = (OuyaSDK.getGameData("PlayedVersion1Before") == "true");
        }
        else
        {
            this.hasPlayedVersion1Before = !string.IsNullOrEmpty(this.CacheKey(true));
            OuyaSDK.putGameData("PlayedVersion1Before", (!this.hasPlayedVersion1Before) ? "false" : "true");
        }
        Debug.Log("hasPlayedVersion1Before " + this.hasPlayedVersion1Before);
        Debug.Log("uuid " + this.uid);
        // Now that uid is known, the per-user cached value can be checked.
        if (this.GetCachedFullVersion())
        {
            this.foundFullVersion = true;
        }
        this.UpdateBuyTextUponReceiptInfo();
    }

    public void RequestGamerInfoOnFailure(int errorCode, string errorMessage)
    {
        Debug.Log("failed getting price " + errorMessage);
    }

    public void RequestGamerInfoOnCancel()
    {
        Debug.Log("cancelled getting user");
    }

    private bool GetCachedFullVersion()
    {
        Debug.LogFormat("cache: {0}", new object[]
        {
            this.CacheKey(true)
        });
        if (this.internetSaidNoFullVersion)
        {
            return false;
        }
        // Accepts both "True", as bool.ToString writes it, and lowercase "true".
        return "True".Equals(this.CacheKey(true)) || "true".Equals(this.CacheKey(true));
    }

    public void UpdateBuyTexts()
    {
        for (int i = 0; i < this.texts.Length; i++)
        {
            // Every text is emptied; the price stays in the price field and is not written here.
            this.texts[i].text = string.Empty;
        }
        GameModesUI.instance.UpdateLocked();
        NewModifiersUI.instance.UpdateLocked();
    }

    private void Update()
    {
        // In the menu the triangle flag buys unless l2_hold is also set. On round or match scores,
        // triangle alone does.
        if (GameController.instance.state == GameController.State.Menu && this.controller.triangle && !this.controller.l2_hold)
        {
            this.BuyFullVersion();
            return;
        }
        if (GameController.instance.state == GameController.State.RoundScores || GameController.instance.state == GameController.State.MatchScores)
        {
            if (this.controller.triangle)
            {
                this.BuyFullVersion();
            }
        }
    }
}
