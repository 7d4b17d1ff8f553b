/*
 * Turns the shop sheets into the objects defined in ShopInfo. Gem packs, gold exchanges and module
 * rows are copied row by row. The per-kind module methods then fill each daily slot with a
 * distinct random aircraft, wingman or device kind chosen from those the game uses. Combo packs
 * are built one per container row. The combo shop's craft kinds are saved through SaveLoadHandler
 * together with the date they were picked, and are drawn again only once a new week begins.
 */
using MoreMountains.Tools;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopWrapper
{
    /// <summary>
    /// get list gem item in shop
    /// </summary>
    /// <returns></returns>
    public static List<ItemGemInShop> GetListItemGemInShop()
    {
        List<ItemGemInShop> listItemInShop = new List<ItemGemInShop>();

        // Rows are read by index from 0 up to the count, so the sheet keys must be exactly those
        // indices.
        int length = ShopGemSheet.GetDictionary().Count;
        for (int i = 0; i < length; i++)
        {
            ItemGemInShop item = new ItemGemInShop(ShopGemSheet.Get(i).name, ShopGemSheet.Get(i).gems,
                                                    ShopGemSheet.Get(i).moneyIAP, ShopGemSheet.Get(i).packageName);
            listItemInShop.Add(item);
        }

        return listItemInShop;
    }

    public static List<ItemExchangeGemToGold> GetListItemExchangeGemToGold()
    {
        List<ItemExchangeGemToGold> listItemExchangeInShop = new List<ItemExchangeGemToGold>();

        int length = ShopGoldSheet.GetDictionary().Count;
        for (int i = 0; i < length; i++)
        {
            ItemExchangeGemToGold item = new ItemExchangeGemToGold(ShopGoldSheet.Get(i).name, ShopGoldSheet.Get(i).gems, ShopGoldSheet.Get(i).gold);
            listItemExchangeInShop.Add(item);
        }

        return listItemExchangeInShop;
    }

    public static List<ItemModuleInShop> GetListItemModule(int rank = 0)
    {
        List<ItemModuleInShop> listItemInShop = new List<ItemModuleInShop>();

        int length = ShopModuleSheet.GetDictionary().Count;
        for (int i = 0; i < length; i++)
        {
            // Enum.Parse throws if the sheet's kind text matches no GameUnit name. The rank must
            // be a valid index into both per-rank arrays.
            ItemModuleInShop item = new ItemModuleInShop((GameUnit)
                Enum.Parse(typeof(GameUnit), ShopModuleSheet.Get(i).kind),
                ShopModuleSheet.Get(i).numberOfModuleKindEachDay,
                ShopModuleSheet.Get(i).numberOfEachModulePerRank[rank],
                ShopModuleSheet.Get(i).goldToBuyPerRank[rank]);
            listItemInShop.Add(item);
        }

        return listItemInShop;
    }
    /// <summary>
    /// Uses only the first ModuleAircraft row, because of the break that follows it, and returns an
    /// empty dictionary when no such row exists. For each daily slot it draws random in-game
    /// aircraft indices until it finds one not yet used, so the keys stay distinct. This needs at
    /// least NumberOfModuleKindEachDay distinct indices, or the retry loop cannot end. Every slot
    /// gets the row's module count and gold price.
    /// </summary>
    public static Dictionary<AircraftKind, ItemModule> GetListItemModuleAircraft(int rank = 0)
    {
        Dictionary<AircraftKind, ItemModule> dict = new Dictionary<AircraftKind, ItemModule>();

        List<ItemModuleInShop> listItems = new List<ItemModuleInShop>(ShopWrapper.GetListItemModule(rank));
        int length = Singleton<AircraftHandler>.Instance.GetAircraftIndexThatUsingInGame().Length;
        AircraftKind kind = AircraftKind.BoeingP26Peashooter;
        foreach (var item in listItems)
        {
            if (item.KindModule == GameUnit.ModuleAircraft)
            {
                for (int i = 0; i < item.NumberOfModuleKindEachDay; i++)
                {

                    do
                    {
                        int kindIndex = Singleton<AircraftHandler>.Instance.GetAircraftIndexThatUsingInGame()[UnityEngine.Random.Range(0, length)];
                        kind = (AircraftKind)kindIndex;
                    } while (dict.ContainsKey(kind));

                    ItemModule itemModule = new ItemModule(item.NumberItemOfEachModule, item.GoldToBuy);
                    dict.Add(kind, itemModule);
                }
                break;
            }

        }
        return dict;
    }

    /// <summary>
    /// Same selection as the aircraft method, using the wingman indices the game uses and the first
    /// ModuleWingman row.
    /// </summary>
    public static Dictionary<WingmanKind, ItemModule> GetListItemModuleWingman(int rank = 0)
    {
        Dictionary<WingmanKind, ItemModule> dict = new Dictionary<WingmanKind, ItemModule>();

        List<ItemModuleInShop> listItems = new List<ItemModuleInShop>(ShopWrapper.GetListItemModule(rank));
        int length = Singleton<WingmanHandler>.Instance.GetWingmanIndexThatUsingInGame().Length;
        WingmanKind kind = WingmanKind.P47Thunderbolt;
        foreach (var item in listItems)
        {
            if (item.KindModule == GameUnit.ModuleWingman)
            {
                for (int i = 0; i < item.NumberOfModuleKindEachDay; i++)
                {
                    do
                    {
                        int kindIndex = Singleton<WingmanHandler>.Instance.GetWingmanIndexThatUsingInGame()[UnityEngine.Random.Range(0, length)];
                        kind = (WingmanKind)kindIndex;

                    } while (dict.ContainsKey(kind));
                    ItemModule itemModule = new ItemModule(item.NumberItemOfEachModule, item.GoldToBuy);
                    dict.Add(kind, itemModule);
                }
                break;
            }
        }
        return dict;
    }

    /// <summary>
    /// Same selection as the aircraft method, using the device indices the game uses and the first
    /// ModuleDevice row.
    /// </summary>
    public static Dictionary<DeviceKind, ItemModule> GetListItemModuleDevice(int rank = 0)
    {
        Dictionary<DeviceKind, ItemModule> dict = new Dictionary<DeviceKind, ItemModule>();

        List<ItemModuleInShop> listItems = new List<ItemModuleInShop>(ShopWrapper.GetListItemModule(rank));
        int length = Singleton<DeviceHandler>.Instance.GetDeviceIndexThatUsingInGame().Length;
        DeviceKind kind = DeviceKind.Missile;
        foreach (var item in listItems)
        {
            if (item.KindModule == GameUnit.ModuleDevice)
            {
                for (int i = 0; i < item.NumberOfModuleKindEachDay; i++)
                {

                    do
                    {
                        int kindIndex = Singleton<DeviceHandler>.Instance.GetDeviceIndexThatUsingInGame()[UnityEngine.Random.Range(0, length)];
                        kind = (DeviceKind)kindIndex;
                    } while (dict.ContainsKey(kind));

                    ItemModule itemModule = new ItemModule(item.NumberItemOfEachModule, item.GoldToBuy);
                    dict.Add(kind, itemModule);
                }
                break;
            }
        }
        return dict;
    }

    public static List<ItemComboInShop> GetListComboInShop(int rank)
    {
        List<ItemComboInShop> listComboInShop = new List<ItemComboInShop>();
        // Builds one combo per ShopContainerSheet entry, in the order the dictionary enumerates
        // them.
        foreach (KeyValuePair<int, ShopContainerSheet> item in ShopContainerSheet.GetDictionary())
        {
            ItemComboInShop itemCombo = new ItemComboInShop(item.Value);
            listComboInShop.Add(itemCombo);
        }
        return listComboInShop;
    }

    /// <summary>
    /// With nothing saved yet, each kind is drawn at random and the result is saved. Later calls
    /// load the saved picks and return them unchanged while the saved date and now fall in the same
    /// week. Once the week changes, each kind is drawn again until it differs from last week's, and
    /// the new picks are saved with the current date.
    /// </summary>
    public static CraftKindInShopCombo GetCraftAircraftKindInComboShop()
    {
        AircraftKind aircraftKind = AircraftKind.AradoAr195;
        WingmanKind wingmanKind = WingmanKind.AlbatrosDIII;
        DeviceKind deviceKind = DeviceKind.B52;
        int length = Singleton<AircraftHandler>.Instance.GetAircraftIndexThatCraft().Length;
        int lengthWingman = Singleton<WingmanHandler>.Instance.GetCraftWingmanThatUsingInGame().Length;
        int lengthDevice = Singleton<DeviceHandler>.Instance.GetCraftDeviceThatUsingInGame().Length;
        CraftKindInShopCombo shopCombo = null;
        if (!SaveLoadHandler.Exist("CraftAircraftKindInComboShopEachWeek"))
        {
            aircraftKind = Singleton<AircraftHandler>.Instance.GetAircraftIndexThatCraft()[UnityEngine.Random.Range(0, length)];
            wingmanKind = Singleton<WingmanHandler>.Instance.GetCraftWingmanThatUsingInGame()[UnityEngine.Random.Range(0, lengthWingman)];
            deviceKind = Singleton<DeviceHandler>.Instance.GetCraftDeviceThatUsingInGame()[UnityEngine.Random.Range(0, lengthDevice)];
            shopCombo = GetNewCraftKindInShop(DateTime1945.Now, aircraftKind, wingmanKind, deviceKind);

        }
        else
        {
            shopCombo = SaveLoadHandler.Load<CraftKindInShopCombo>("CraftAircraftKindInComboShopEachWeek");
            AircraftKind oldAir = shopCombo.aircraftKind;
            WingmanKind oldWingman = shopCombo.wingmanKind;
            DeviceKind oldDevice = shopCombo.deviceKind;
            if (!DateTime1945.IsDatesInSameWeek(shopCombo.currentDate, DateTime1945.Now))
            {

                // With a single candidate, the old kind is kept, since a loop demanding a
                // different value could never finish.
                if (length > 1)
                {
                    do
                    {
                        aircraftKind = Singleton<AircraftHandler>.Instance.GetAircraftIndexThatCraft()[UnityEngine.Random.Range(0, length)];
                    } while (aircraftKind == oldAir);
                }
                else
                {
                    aircraftKind = oldAir;
                }

                if (lengthWingman > 1)
                {
                    do
                    {
                        wingmanKind = Singleton<WingmanHandler>.Instance.GetCraftWingmanThatUsingInGame()[UnityEngine.Random.Range(0, lengthWingman)];
                    } while (wingmanKind == oldWingman);
                }
                else
                {
                    wingmanKind = oldWingman;
                }

                if (lengthDevice > 1)
                {
                    do
                    {
                        deviceKind = Singleton<DeviceHandler>.Instance.GetCraftDeviceThatUsingInGame()[UnityEngine.Random.Range(0, lengthDevice)];
                    } while (deviceKind == oldDevice);
                }
                else
                {
                    deviceKind = oldDevice;
                }

                shopCombo = GetNewCraftKindInShop(DateTime1945.Now, aircraftKind, wingmanKind, deviceKind);
            }
        }
        return shopCombo;
    }

    /// <summary>
    /// Saving here lets the next call find the picks, and the stored date is always
    /// DateTime1945.Now.
    /// </summary>
    private static CraftKindInShopCombo GetNewCraftKindInShop(DateTime date, AircraftKind aircraft, WingmanKind wingman, DeviceKind device)
    {
        CraftKindInShopCombo data = new CraftKindInShopCombo(DateTime1945.Now, aircraft, wingman, device);
        SaveLoadHandler.Save("CraftAircraftKindInComboShopEachWeek", data);
        return data;
    }
}
