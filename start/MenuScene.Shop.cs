using System.Linq;
using ScrollSnapExtension;
using Spine.Unity;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The Menu scene's shop page and offers.</summary>
public static partial class MenuScene
{
    /// <summary>The shop's prefab, on the shop page or in a popup: its tabs, their rows and their popups.</summary>
    static void Shop(PanelShop s)
    {
        // Four tabs, in the code's order: offer, container, module, gem and gold.
        s.navTabSelect = Child<GroupNavTabSelect>(s.transform, nav => NavTabs(nav, 4));
        s.btnOpenTabShop = s.navTabSelect.btnOpenNavTab;
        s.shopTabs = Many<GameObject>(4, s.transform);
        s.redDotNotifyTabShops = Many<GameObject>(4, s.transform);
        Transform offers = s.shopTabs[0].transform, containers = s.shopTabs[1].transform, modules = s.shopTabs[2].transform, money = s.shopTabs[3].transform;

        s.popupNotEnough = Hidden<Popup>("PopupNotEnough", s.transform, p =>
        {
            s.txtTitlePopupNotEnough = Child<TextMeshProUGUI>(p.transform);
            s.txtDescriptionPopupNotEnough = Child<TextMeshProUGUI>(p.transform);
            s.btnOpenShopNot = Child<Button>(p.transform);
        });

        // The starter pack, the Christmas offer (with its end time), the premium status, the supply pack.
        s.uiOffers = new[] { "StarterPack", "ChristmasEvent", "PremiumPack", "SupplyPack" }.Select(n => Row<PanelShop.UIOffer>(offers, o => o.nameOffer = n)).ToArray();
        Child<XmasSetOfferEndTime>(s.uiOffers[1].btnPriceOffer.transform.parent, e => Placeholders.Set(e, "countDown", Child<ClockCountDownToTargetDay>(e.transform)));

        // Three gem containers, each with its popup and buy button; three ads containers a day and their popup.
        s.btnOpenPopupContainerSupplys = Many<Button>(3, containers);
        s.txtPriceContainerSupplys = Many<TextMeshProUGUI>(3, containers);
        s.txtPricePopupContainerSupplys = new TextMeshProUGUI[3];
        s.popupContainerSupplys = Enumerable.Range(0, 3).Select(i => Hidden<Popup>("PopupContainerSupply" + i, s.transform, p =>
        {
            s.txtPricePopupContainerSupplys[i] = Child<TextMeshProUGUI>(p.transform);
            UnityEventTools.AddIntPersistentListener(Child<Button>(p.transform).onClick, s.BuyContainerSupply, i);
        })).ToArray();
        s.containerSupplyAds = Enumerable.Range(0, 3).Select(i =>
        {
            PanelShop.ContainerSupplyAds row = Row<PanelShop.ContainerSupplyAds>(containers, r => { });
            Placeholders.Set(row.clockContainer, "txtTimer", row.txtTimerContainerSupplyAds);
            return row;
        }).ToArray();
        s.popupContainerAds = Hidden<Popup>("PopupContainerAds", s.transform, p =>
        {
            Button claim = Child<Button>(p.transform);
            UnityEventTools.AddPersistentListener(claim.onClick, s.WatchClaimContainerAds);
            s.btnWatchClaimContainerInPopup = claim.gameObject;
        });

        // The day's modules: numberOfModuleKindEachDay (2) of each kind; an icon's button shows its info.
        s.txtTimerModule = Child<TextMeshProUGUI>(modules);
        s.clockTimerModule = Child<ClockCountToNextDay>(modules);
        s.itemShopAircraftModules = ShopModules(modules);
        s.itemShopWingmanModules = ShopModules(modules);
        s.itemShopDeiviceModules = ShopModules(modules);

        // ShopGems' six packs (each with its sale icon) and ShopGolds' four.
        s.txtValueShopGemNormals = Many<TextMeshProUGUI>(6, money);
        s.txtPriceShopGemNormals = Many<TextMeshProUGUI>(6, money);
        s.btnBuyGems = Many<Button>(6, money);
        s.iconSaleGems = Many<GameObject>(6, money);
        s.txtValueShopGoldNormals = Many<TextMeshProUGUI>(4, money);
        s.txtPriceShopGoldNormals = Many<TextMeshProUGUI>(4, money);
        s.btnBuyGold = Many<Button>(4, money);
    }

    static ItemShopModule[] ShopModules(Transform tab)
    {
        return Enumerable.Range(0, 2).Select(i => Child<ItemShopModule>(tab, m => m.imgIconItem = IconButton(m.transform))).ToArray();
    }

    /// <summary>The offers' popups, with the children they find by name or place, and the purchase summary.</summary>
    static void OfferManager(UIOfferManager o)
    {
        o.popupOfferStarterPack = Hidden<Popup>("PopupOfferStarterPack", o.transform, OfferPrice);
        o.popupOfferPremium = Hidden<Popup>("PopupOfferPremium", o.transform, OfferPrice);
        // The supply pack's spine box is child 3 and its contents' text child 8.
        o.popupOfferSupplyPack = Hidden<Popup>("PopupOfferSupplyPack", o.transform, p =>
        {
            OfferPrice(p);
            Child<SkeletonGraphic>(p.transform);
            // Three container kinds and four techs, each an icon then its count.
            foreach ((string group, int count) in new[] { ("GroupIconContainer", 3), ("GroupIconAdTech", 4) })
            {
                Transform icons = Page(group, p.transform);
                for (int i = 0; i < count; i++) IconAndText(Page("Icon" + i, icons), "Icon", "txtAmount");
            }
            Page("BG-OverlaySupplyPack", p.transform);
            Child<TextMeshProUGUI>(p.transform).name = "txtTitlePack";
            Child<TextMeshProUGUI>(p.transform).name = "txtDescriptionPack";
            Page("bgCountDownPack", p.transform);
        });
        // Three packs, bells or the event's aircraft, wingman and device, each with its buy button.
        o.popupOfferChristmas = Hidden<Popup>("PopupOfferChristmas", o.transform, p =>
        {
            for (int i = 1; i <= 3; i++)
            {
                IconAndText(Page("PackBell" + i, p.transform), "IconItem", "txtAmount");
                Child<TextMeshProUGUI>(Child<Button>(p.transform, b => b.name = "btnBuyBell" + i).transform).name = "txtPrice";
            }
        });

        // The purchase summary: the starter pack's and the Christmas offer's backgrounds, six boxes.
        o.popupShowPurchaseComplete = Hidden<Popup>("PopupShowPurchaseComplete", o.transform, p =>
        {
            o.btnClosePopupShowPurchaseComplete = Child<Button>(p.transform);
            o.backgroundPurchaseCompletes = Many<RectTransform>(2, p.transform);
            o.boxItemPurchaseCompletes = Enumerable.Range(0, 6).Select(i => Row<UIOfferManager.BoxItemPurchaseComplete>(p.transform, b => { })).ToArray();
        });
    }

    /// <summary>An offer popup's prices and buy button, found by name.</summary>
    static void OfferPrice(Popup p)
    {
        Child<TextMeshProUGUI>(p.transform).name = "txtPriceOriginal";
        Child<TextMeshProUGUI>(p.transform).name = "txtPriceSale";
        Child<Button>(p.transform).name = "btnBuyOffer";
    }

    static void IconAndText(Transform holder, string icon, string text)
    {
        Child<Image>(holder).name = icon;
        Child<TextMeshProUGUI>(holder).name = text;
    }

    /// <summary>The home menu's offer icons and the offer book.</summary>
    static void ShopObjects(Transform canvas, Menu home)
    {
        // Three pages of the four offers' icons; Awake copies the first page for the other two.
        Child<IconOfferMenu>(home.transform, m =>
        {
            m.rootSliderWrap = Page("SliderWrap", m.transform);
            m.itemWrapPack = Page("ItemWrapPack", m.rootSliderWrap);
            RectTransform[] packs = Enumerable.Range(0, 4).Select(i => Page("Pack" + i, m.itemWrapPack)).ToArray();
            for (int i = 0; i < packs.Length; i++) UnityEventTools.AddIntPersistentListener(packs[i].gameObject.AddComponent<Button>().onClick, m.OnClickShowPack, i);
            m.rectStoreItems = Enumerable.Range(0, 3).Select(i => new IconOfferMenu.RectStoreItem { rectPacks = i == 0 ? packs : new RectTransform[0] }).ToArray();
            m.scrollWrap = m.gameObject.AddComponent<ScrollSnapWrap>();
            m.scrollWrap.content = m.rootSliderWrap;
        });

        // The offer book: four pages, turned by its buttons; a home button opens it.
        UIBookOfferIAP book = Hidden<UIBookOfferIAP>("UI-BookOfferIAP", canvas, b =>
        {
            b.orderBack = Page("OrderBack", b.transform);
            b.orderFront = Page("OrderFront", b.transform);
            b.lstAnimatorBookOffer = Many<Animator>(4, b.orderFront).ToList();
            UnityEventTools.AddPersistentListener(Child<Button>(b.transform).onClick, b.NextPage);
            UnityEventTools.AddPersistentListener(Child<Button>(b.transform).onClick, b.PrevPage);
            UnityEventTools.AddPersistentListener(Child<Button>(b.transform).onClick, b.ClosePopup);
        });
        UnityEventTools.AddObjectPersistentListener<Popup>(Child<Button>(home.transform, b => b.name = "btnOpenBookOffer").onClick, ZUIManager.Instance.OpenPopup, book);
    }
}
