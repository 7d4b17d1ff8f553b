using System;
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The shop's state: the offers by OfferKind, the day's modules and the day's ads containers, and
/// the purchases of gems, gold, containers and offers. The day's state is saved under
/// KEY_SHOP_DAILY and drawn afresh when the date changes, at launch or while the game runs.
/// </summary>
public class ShopHandler : Singleton<ShopHandler>
{
    const string KEY_SHOP_DAILY = "ShopDailyInfo";

    const int NUMBER_OF_ADS_CONTAINER = 3;

    private Dictionary<OfferKind, OfferInfo> offers = new Dictionary<OfferKind, OfferInfo>();
    private List<ItemComboInShop> listComboInShop;
    private ShopDailyInfo dailyInfo;

    /// <summary>
    /// Each event starts with an empty handler, so Invoke never meets a null delegate even with no
    /// subscribers. OnBuyComboCompleted gets the container row that was opened.
    /// OnBuyPremiumSubscription is raised by the offer popup once the subscription is bought.
    /// </summary>
    public event Action<int> OnBuyComboCompleted = (int a) => { };
    public event Action OnResetShopAds = () => { };
    public event Action OnResetShopModule = () => { };
    public event Action OnBuyShopGemSaleOff = () => { };
    public Action OnBuyPremiumSubscription;

    public Dictionary<AircraftKind, ItemModule> listItemModuleAircraftInShop
    {
        get { return GetDailyInfo().moduleAircraft; }
    }

    public Dictionary<WingmanKind, ItemModule> listItemModuleWingmanInShop
    {
        get { return GetDailyInfo().moduleWingman; }
    }

    public Dictionary<DeviceKind, ItemModule> listItemModuleDeviceInShop
    {
        get { return GetDailyInfo().moduleDevice; }
    }

    /// <summary>
    /// The day is checked only once the shop has been read, so the other handlers exist by then.
    /// </summary>
    void Update()
    {
        if (dailyInfo != null)
        {
            GetDailyInfo();
        }
    }

    private ShopDailyInfo GetDailyInfo()
    {
        if (dailyInfo == null && SaveLoadHandler.Exist(KEY_SHOP_DAILY))
        {
            dailyInfo = SaveLoadHandler.Load<ShopDailyInfo>(KEY_SHOP_DAILY);
        }

        if (dailyInfo == null || dailyInfo.currentDate.Date != DateTime1945.Now.Date)
        {
            int rank = Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank;
            dailyInfo = new ShopDailyInfo(DateTime1945.Now,
                ShopWrapper.GetListItemModuleAircraft(rank),
                ShopWrapper.GetListItemModuleWingman(rank),
                ShopWrapper.GetListItemModuleDevice(rank));
            SaveLoadHandler.Save(KEY_SHOP_DAILY, dailyInfo);
            OnResetShopModule.Invoke();
            OnResetShopAds.Invoke();
        }

        return dailyInfo;
    }

    public OfferInfo GetOfferInfo(OfferKind kind)
    {
        if (!offers.ContainsKey(kind))
        {
            offers.Add(kind, SaveLoadHandler.Exist(kind.ToString()) ? SaveLoadHandler.Load<OfferInfo>(kind.ToString()) : new OfferInfo(kind));
        }

        return offers[kind];
    }

    /// <summary>
    /// Buys the offer's sale product; the grant and callBack come once the store completes it.
    /// </summary>
    public void BuyOffer(OfferKind kind, UnityAction<string> callBack)
    {
        Singleton<IAPController>.Instance.Purchase(ShopOfferInitInfoSheet.Get(kind.ToString()).productIDSale, callBack, false);
    }

    public void BuyXmasEventOffer(XmasIAPKind kind, UnityAction<string> callBack)
    {
        Singleton<IAPController>.Instance.Purchase(XmasEventInfoWrapper.GetIAPProductID(kind), callBack, false);
    }

    public void BuyGem(int index, Vector3 position, UnityAction<Vector3> callBackPosition)
    {
        Singleton<IAPController>.Instance.Purchase(ShopGemSheet.Get(index).packageName, (x) => { }, position, callBackPosition, false);
    }

    /// <summary>
    /// Buys the day's sale-off gem pack; once completed, the sale is spent for the day.
    /// </summary>
    public void BuyGemSale(int index, Vector3 position, UnityAction<Vector3> callBackPosition)
    {
        Singleton<IAPController>.Instance.Purchase(ShopGemSheet.Get(index).packageNameSaleOff, (x) =>
        {
            ShopGemSaleOffMechanim.BoughtGemSaleOff();
            OnBuyShopGemSaleOff.Invoke();
        }, position, callBackPosition, false);
    }

    /// <summary>
    /// Exchanges the row's gems for its gold; false and nothing changed when gems are short.
    /// </summary>
    public bool BuyGold(int index)
    {
        ItemExchangeGemToGold item = ShopWrapper.GetListItemExchangeGemToGold()[index];
        if (!Singleton<GameUnitWrapper>.Instance.MinusGem(item.Gem))
        {
            return false;
        }

        Singleton<GameUnitWrapper>.Instance.AddMoney(item.Gold);
        return true;
    }

    public bool BuyModuleAircraft(AircraftKind kind)
    {
        ItemModule item = listItemModuleAircraftInShop[kind];
        if (item.IsBought || !Singleton<GameUnitWrapper>.Instance.MinusMoney(item.GoldToBuy))
        {
            return false;
        }

        Singleton<AircraftHandler>.Instance.PlusModuleAircraft(kind, item.NumberOfModule);
        item.BoughtThisItem();
        SaveLoadHandler.Save(KEY_SHOP_DAILY, dailyInfo);
        return true;
    }

    public bool BuyModuleWingman(WingmanKind kind)
    {
        ItemModule item = listItemModuleWingmanInShop[kind];
        if (item.IsBought || !Singleton<GameUnitWrapper>.Instance.MinusMoney(item.GoldToBuy))
        {
            return false;
        }

        Singleton<WingmanHandler>.Instance.PlusModuleWingman(kind, item.NumberOfModule);
        item.BoughtThisItem();
        SaveLoadHandler.Save(KEY_SHOP_DAILY, dailyInfo);
        return true;
    }

    public bool BuyModuleDevice(DeviceKind kind)
    {
        ItemModule item = listItemModuleDeviceInShop[kind];
        if (item.IsBought || !Singleton<GameUnitWrapper>.Instance.MinusMoney(item.GoldToBuy))
        {
            return false;
        }

        Singleton<DeviceHandler>.Instance.PlusModule(kind, item.NumberOfModule);
        item.BoughtThisItem();
        SaveLoadHandler.Save(KEY_SHOP_DAILY, dailyInfo);
        return true;
    }

    public List<ItemComboInShop> GetListComboInShop()
    {
        if (listComboInShop == null)
        {
            listComboInShop = ShopWrapper.GetListComboInShop(Singleton<UserInfoHandler>.Instance.UserInfo.pilotRank);
        }

        return listComboInShop;
    }

    /// <summary>
    /// How many ads containers were opened today; NUMBER_OF_ADS_CONTAINER once all are done.
    /// </summary>
    public int GetCurrentShopAdsIndex()
    {
        return GetDailyInfo().currentShopAdsIndex;
    }

    /// <summary>
    /// Pays the container's gems; false and nothing changed when gems are short. The container
    /// popup then opens it.
    /// </summary>
    public bool BuyCombo(int index)
    {
        return Singleton<GameUnitWrapper>.Instance.MinusGem(GetListComboInShop()[index].GemToBuy);
    }

    /// <summary>
    /// Takes the day's next ads container once its ad was watched; false when all are done. The
    /// container popup then opens it: row 3, the ads container row.
    /// </summary>
    public bool BuyComboAds()
    {
        if (GetDailyInfo().currentShopAdsIndex >= NUMBER_OF_ADS_CONTAINER)
        {
            return false;
        }

        dailyInfo.currentShopAdsIndex++;
        SaveLoadHandler.Save(KEY_SHOP_DAILY, dailyInfo);
        return true;
    }

    /// <summary>
    /// Opens one container already paid for: one of its entries is drawn with the entries' ratios
    /// as weights, and the amount, from min to max inclusive, goes to numberOfKind different kinds
    /// of that entry. Crafts go to the week's craft pick. The rewards are granted and returned.
    /// </summary>
    public List<ItemRewardData> OpenCombo(int index)
    {
        ItemComboInShop combo = GetListComboInShop()[index];
        float totalRatio = 0f;
        foreach (ItemContainerShowInShop item in combo.lstItem)
        {
            totalRatio += item.ratio;
        }

        float pick = UnityEngine.Random.Range(0f, totalRatio);
        ItemContainerShowInShop chosen = combo.lstItem[combo.lstItem.Count - 1];
        foreach (ItemContainerShowInShop item in combo.lstItem)
        {
            if (pick < item.ratio)
            {
                chosen = item;
                break;
            }

            pick -= item.ratio;
        }

        List<ItemRewardData> rewards = new List<ItemRewardData>();
        List<int> kinds = new List<int>();
        switch (chosen.kind)
        {
            case GameUnit.ModuleAircraft:
                kinds = PickKinds(Singleton<AircraftHandler>.Instance.GetAircraftIndexThatUsingInGame(), chosen.numberOfKind);
                break;
            case GameUnit.ModuleWingman:
                kinds = PickKinds(Singleton<WingmanHandler>.Instance.GetWingmanIndexThatUsingInGame(), chosen.numberOfKind);
                break;
            case GameUnit.ModuleDevice:
                kinds = PickKinds(Singleton<DeviceHandler>.Instance.GetDeviceIndexThatUsingInGame(), chosen.numberOfKind);
                break;
            case GameUnit.Boost:
                kinds = PickKinds((int[])Enum.GetValues(typeof(BoosterKind)), chosen.numberOfKind);
                break;
            case GameUnit.CraftAircraft:
                kinds.Add((int)ShopWrapper.GetCraftAircraftKindInComboShop().aircraftKind);
                break;
            case GameUnit.CraftWingman:
                kinds.Add((int)ShopWrapper.GetCraftAircraftKindInComboShop().wingmanKind);
                break;
            case GameUnit.CraftDevice:
                kinds.Add((int)ShopWrapper.GetCraftAircraftKindInComboShop().deviceKind);
                break;
            default:
                kinds.Add(-1);
                break;
        }

        foreach (int kind in kinds)
        {
            ItemRewardData reward = new ItemRewardData(chosen.kind, UnityEngine.Random.Range(chosen.min, chosen.max + 1), kind);
            RewardConverter.ClaimReward(reward.kind, reward.kindOfModule, reward.amount);
            rewards.Add(reward);
        }

        OnBuyComboCompleted.Invoke(index);
        return rewards;
    }

    private List<int> PickKinds(int[] candidates, int number)
    {
        List<int> pool = new List<int>(candidates);
        List<int> result = new List<int>();
        while (result.Count < number && pool.Count > 0)
        {
            int i = UnityEngine.Random.Range(0, pool.Count);
            result.Add(pool[i]);
            pool.RemoveAt(i);
        }

        return result;
    }
}

public enum OfferPackageState
{
    Unlock,
    Bought
}

/// <summary>
/// One offer of the shop, saved under its OfferKind name; its prices are the store's for the
/// sheet's products.
/// </summary>
public class OfferInfo
{
    public OfferKind kind;
    public OfferPackageState state;

    public OfferInfo(OfferKind kind)
    {
        this.kind = kind;
        this.state = OfferPackageState.Unlock;
    }

    public void Buy()
    {
        state = OfferPackageState.Bought;
        SaveLoadHandler.Save(kind.ToString(), this);
    }

    public string GetPrice()
    {
        return SubscriptionOfferWrapper.GetPrice(kind);
    }

    public string GetSalePrice()
    {
        return SubscriptionOfferWrapper.GetSalePrice(kind);
    }
}

/// <summary>
/// The day's shop: the date it was drawn, the ads containers opened, and the modules on sale.
/// </summary>
public class ShopDailyInfo
{
    public DateTime currentDate;
    public int currentShopAdsIndex;
    public Dictionary<AircraftKind, ItemModule> moduleAircraft;
    public Dictionary<WingmanKind, ItemModule> moduleWingman;
    public Dictionary<DeviceKind, ItemModule> moduleDevice;

    public ShopDailyInfo(DateTime currentDate, Dictionary<AircraftKind, ItemModule> moduleAircraft,
        Dictionary<WingmanKind, ItemModule> moduleWingman, Dictionary<DeviceKind, ItemModule> moduleDevice)
    {
        this.currentDate = currentDate;
        this.moduleAircraft = moduleAircraft;
        this.moduleWingman = moduleWingman;
        this.moduleDevice = moduleDevice;
    }
}
