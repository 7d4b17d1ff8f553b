/*
 * Wraps EasyMobile in-app purchasing: Awake subscribes to its init and purchase events, and
 * OnDestroy unsubscribes. A caller starts a buy with Purchase, which replaces the single success
 * listener, sets isPurchasing and the restore flag, and asks the store to buy. On
 * PurchaseCompleted the receipt for the running platform is checked, and analytics are tracked
 * only while isPurchasing is set. HandleWhenPurchaseSuccess then grants the content for the
 * product ID, fires the callbacks and clears isPurchasing. A List extension at the end moves an
 * item to the front.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using EasyMobile;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Serializable so the event can appear in the inspector; it carries the purchased product ID.
/// </summary>
[Serializable]
public class UnityEventIAP : UnityEvent<string> { }

public class UnityEventPosition : UnityEvent<Vector3> { }

public class IAPController : MoreMountains.Tools.Singleton<IAPController>
{
    /// <summary>
    /// Holds only the listener from the latest Purchase call, since each call clears the previous
    /// one.
    /// </summary>
    private UnityEventIAP PurchaseSuccess;
    private UnityEventPosition PositionPurchaseSuccess;
    /// <summary>
    /// Set by the second Purchase overload and passed to PositionPurchaseSuccess after a grant.
    /// </summary>
    private Vector3 positionOfButtonPurchase;

    /// <summary>
    /// True from a Purchase call until the grant. Completions that arrive while it is false, such
    /// as restores, skip analytics tracking.
    /// </summary>
    private bool isPurchasing;
    /// <summary>
    /// Starts true. When it is false, the starter pack also grants 100 gems and 10000 money.
    /// </summary>
    private bool isRestore;

    protected override void Awake()
    {
        base.Awake();

        // These private fields are not serialized, so they are built here before any listener is
        // added to them.
        if (PurchaseSuccess == null)
        {
            PurchaseSuccess = new UnityEventIAP();
        }

        if (PositionPurchaseSuccess == null)
        {
            PositionPurchaseSuccess = new UnityEventPosition();
        }

        isPurchasing = false;
        isRestore = true;

        InAppPurchasing.InitializeSucceeded += OnInitSuccess;
        InAppPurchasing.InitializeFailed += OnInitFail;
        InAppPurchasing.PurchaseCompleted += OnPurchaseCompleted;
        InAppPurchasing.PurchaseFailed += OnPurchaseFailed;
    }

    private void OnInitFail()
    {
        Debug.LogError("Init Failed");
    }

    private void OnInitSuccess()
    {
        Debug.Log("Init Success");
    }

    private void OnPurchaseFailed(IAPProduct obj)
    {
        Debug.LogError("OnPurchaseFailed");
    }

    private void OnPurchaseCompleted(IAPProduct obj)
    {
        ReadReceipt(obj.Id);
    }

    /// <summary>
    /// Content is granted only when a receipt for the product exists on Android or iPhone. On any
    /// other platform neither branch runs, so nothing is granted and no callback fires.
    /// </summary>
    private void ReadReceipt(string productID)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            GooglePlayReceipt googlePlayReceipt = InAppPurchasing.GetGooglePlayReceipt(productID);
            if (googlePlayReceipt != null)
            {
                if (isPurchasing)
                {
                    LogAppsFlyerAndFacebook.TrackAppflyerPurchase(productID);
                    LogAppsFlyerAndFacebook.TrackFacebookPurchase(productID);
                }
                HandleWhenPurchaseSuccess(productID);
            }
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AppleInAppPurchaseReceipt appleReceipt = InAppPurchasing.GetAppleIAPReceipt(productID);
            if (appleReceipt != null)
            {
                if (isPurchasing)
                {
                    LogAppsFlyerAndFacebook.TrackAppflyerPurchase(productID);
                    LogAppsFlyerAndFacebook.TrackFacebookPurchase(productID);
                }
                HandleWhenPurchaseSuccess(productID);
            }
        }
    }

    private void HandleWhenPurchaseSuccess(string productID)
    {
        switch (productID)
        {
            case "package_gem_1":
                // ShopGemSheet rows 0 to 5 hold the gem amounts for packages 1 to 6. A sale_off ID
                // grants the same row as its normal ID.
                GameUnitWrapper.Instance.AddGem(ShopGemSheet.Get(0).gems);
                break;
            case "package_gem_2":
            case "package_gem_2_sale_off":
                GameUnitWrapper.Instance.AddGem(ShopGemSheet.Get(1).gems);
                break;
            case "package_gem_3":
            case "package_gem_3_sale_off":
                GameUnitWrapper.Instance.AddGem(ShopGemSheet.Get(2).gems);
                break;
            case "package_gem_4":
            case "package_gem_4_sale_off":
                GameUnitWrapper.Instance.AddGem(ShopGemSheet.Get(3).gems);
                break;
            case "package_gem_5":
            case "package_gem_5_sale_off":
                GameUnitWrapper.Instance.AddGem(ShopGemSheet.Get(4).gems);
                break;
            case "package_gem_6":
            case "package_gem_6_sale_off":
                GameUnitWrapper.Instance.AddGem(ShopGemSheet.Get(5).gems);
                break;
            case "package_starter_pack":
            case "package_starter_pack_not_sale":
                // Both starter pack IDs unlock the same three items and mark the StarterPack offer
                // as bought, whatever isRestore is.
                AircraftHandler.Instance.Buy(AircraftKind.GrummanF6FHellcat);
                WingmanHandler.Instance.Buy(WingmanKind.XF5FSkyrocket);
                DeviceHandler.Instance.Buy(DeviceKind.B52);
                if (!isRestore)
                {
                    GameUnitWrapper.Instance.AddGem(100);
                    GameUnitWrapper.Instance.AddMoney(10000);
                }
                ShopHandler.Instance.GetOfferInfo(OfferKind.StarterPack).Buy();
                break;
            case "package_supply_pack_1_not_sale":
            case "package_supply_pack_1":
                // Supply pack amounts come from the sheet row keyed by the OfferKind name, for
                // example SupplyPack_1.
                GameUnitWrapper.Instance.AddGem(ShopSupplyOfferInitInfoSheet.Get(OfferKind.SupplyPack_1.ToString()).gem);
                GameUnitWrapper.Instance.AddMoney(ShopSupplyOfferInitInfoSheet.Get(OfferKind.SupplyPack_1.ToString()).gold);
                break;
            case "package_supply_pack_2":
            case "package_supply_pack_2_sale_off":
                GameUnitWrapper.Instance.AddGem(ShopSupplyOfferInitInfoSheet.Get(OfferKind.SupplyPack_2.ToString()).gem);
                GameUnitWrapper.Instance.AddMoney(ShopSupplyOfferInitInfoSheet.Get(OfferKind.SupplyPack_2.ToString()).gold);
                break;
            case "package_supply_pack_3_not_sale":
            case "package_supply_pack_3_sale_off":
                GameUnitWrapper.Instance.AddGem(ShopSupplyOfferInitInfoSheet.Get(OfferKind.SupplyPack_3.ToString()).gem);
                GameUnitWrapper.Instance.AddMoney(ShopSupplyOfferInitInfoSheet.Get(OfferKind.SupplyPack_3.ToString()).gold);
                break;
            case "package_xmas_bell_1":
                XmasEventManager.Instance.PlusBell(3000, false);
                break;
            case "package_xmas_bell_2":
                XmasEventManager.Instance.PlusBell(6600, false);
                break;
            case "package_xmas_bell_3":
                XmasEventManager.Instance.PlusBell(14400, false);
                break;
            case "package_xmas_aircraft":
                AircraftHandler.Instance.GetAircraftInfo(AircraftKind.BeechcraftModel17Staggerwing).Buy();
                break;
            case "package_xmas_wingman":
                WingmanHandler.Instance.GetWingmanInfo(WingmanKind.RyanST).Buy();
                break;
            case "package_xmas_device":
                DeviceHandler.Instance.GetDeviceInfo(DeviceKind.Snowball).Buy();
                break;
            case "package_real_premium_status":
            case "package_real_premium_status_sale_off":
                SubscriptionOfferWrapper.BuySubscriptionOffer("PremiumStatusSubscription");
                break;
            default:
                // An unknown ID only logs an error; the callbacks below still run with it.
                Debug.LogError("There is no product ID on store");
                break;
        }

        // Callbacks fire after the grant above, then isPurchasing is cleared so later completions
        // count as restores.
        PurchaseSuccess.Invoke(productID);
        PositionPurchaseSuccess.Invoke(positionOfButtonPurchase);
        isPurchasing = false;
    }

    public void Purchase(string productID, UnityAction<string> callBack, bool restore = true)
    {
        AddCallBackPurchaseCompletedToListenner(callBack);
        // Passing null clears any position listener left from an earlier call;
        // positionOfButtonPurchase itself is not changed.
        AddCallBackPositionPurchase(null);
        InAppPurchasing.Purchase(productID);
        isPurchasing = true;
        isRestore = restore;
    }

    public void Purchase(string productID, UnityAction<string> callBack, Vector3 position, UnityAction<Vector3> pos, bool restore = true)
    {
        AddCallBackPurchaseCompletedToListenner(callBack);
        AddCallBackPositionPurchase(pos);
        positionOfButtonPurchase = position;
        InAppPurchasing.Purchase(productID);
        isPurchasing = true;
        isRestore = restore;
    }

    public void AddCallBackPurchaseCompletedToListenner(UnityAction<string> callBack)
    {
        // Removing first means only the newest caller's runtime callback is told of the next
        // success.
        PurchaseSuccess.RemoveAllListeners();
        PurchaseSuccess.AddListener(callBack);
    }

    public void AddCallBackPositionPurchase(UnityAction<Vector3> callBack)
    {
        PositionPurchaseSuccess.RemoveAllListeners();
        if (callBack != null)
        {
            PositionPurchaseSuccess.AddListener(callBack);
        }
    }

    /// <summary>
    /// Unsubscribing stops the static store events from calling into a destroyed instance.
    /// </summary>
    void OnDestroy()
    {
        InAppPurchasing.InitializeSucceeded -= OnInitSuccess;
        InAppPurchasing.InitializeFailed -= OnInitFail;
        InAppPurchasing.PurchaseCompleted -= OnPurchaseCompleted;
        InAppPurchasing.PurchaseFailed -= OnPurchaseFailed;
    }

    public string GetLocalizePrice(string productID)
    {
        // Offline, this text is returned in place of a price without asking the store.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return "No Internet";
        }

        string strPrice = string.Empty;
        ProductMetadata product = InAppPurchasing.GetProductLocalizedData(productID);
        if (product != null)
        {
            strPrice = product.localizedPriceString;
        }
        else
        {
            // Falls back to the price text from the EasyMobile product settings when the store
            // gives no localized data.
            strPrice = InAppPurchasing.GetIAPProductById(productID).Price;
            Debug.Log("product == null");
        }

        return strPrice;
    }

    public void RestoreIAP()
    {
        // Restored products arrive through PurchaseCompleted and are granted by
        // HandleWhenPurchaseSuccess like new buys. Tracking and the starter pack bonus follow
        // whatever isPurchasing and isRestore hold at that moment.
        InAppPurchasing.RestorePurchases();
    }
}

public static class ListExtensions
{
    /// <summary>
    /// Moves the item at the specified index to the front of the list
    /// </summary>
    public static void MoveItemIndexToFrontOfList<T>(this List<T> list, int index)
    {
        // Other items keep their relative order: [a, b, c, d] with index 2 becomes [c, a, b, d].
        // An index outside the list throws from the indexer before anything is removed.
        var item = list[index];

        list.RemoveAt(index);
        list.Insert(0, item);
    }
}
