/*
 * Drives the Menu scene's shop page tab by tab. xUnit builds a new instance for each test, so
 * `played` starts false every time and OpenShopTab does the setup once per test: three easy wins,
 * then all gold spent. The tests also expect zero gems at that point. Every call relaunches into
 * the menu, snaps the scroll view to the shop page and taps the tab, so calling it again after a
 * purchase checks that the purchase was saved. Store purchases go through EasyMobile's
 * InAppPurchasing, which the tests complete by product id; until then an offer grants nothing.
 * Rewards that come as containers end in the container popup that ContainerPopup checks by name.
 */
using System.Linq;
using EasyMobile;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopScreenTests : Game
{
    /// <summary>
    /// A property rather than a field, so the shop is looked up again after every relaunch.
    /// </summary>
    static PanelShop Shop => UIMenuManager.Instance.uiShop.GetComponent<PanelShop>();

    /// <summary>
    /// Set after the one-time setup so that later calls in the same test only relaunch.
    /// </summary>
    bool played;

    /// <summary>
    /// The Menu scene's shop page, on the tab tapped. The first launch wins three levels, so the
    /// menu opens on home (with the gold they paid spent), where the shop is the next page.
    /// </summary>
    PanelShop OpenShopTab(int tab)
    {
        if (!played)
        {
            Launch();
            for (int i = 0; i < 3; i++)
                Win(i, DifficultKind.Easy);
            // Spending the whole balance leaves zero gold whatever the wins paid, so later price
            // and balance checks start from a known value.
            Units.MinusMoney(Units.Money);
            played = true;
        }
        Assert.Equal("Menu", Launch());
        // Two simulated seconds of frames let the menu run before the page is snapped and the tab
        // tapped.
        PlayerLoop.Run(2f);
        UIMenuManager.Instance.scrollSnap.SnapToIndex((int)TypeContentUIMenu.Shop);
        Shop.btnOpenTabShop[tab].onClick.Invoke();
        PlayerLoop.Frame();
        Assert.Empty(PlayerLoop.Exceptions);
        return Shop;
    }

    static PopupReceiveRewardContainer ContainerPopup()
    {
        // Checking the name first makes a wrong popup fail with a clear message instead of a null
        // component.
        Assert.Equal("Popup_UIPanelOpenShopContainer", ZUIManager.Instance.CurActivePopup.name);
        return ZUIManager.Instance.CurActivePopup.GetComponent<PopupReceiveRewardContainer>();
    }

    [Fact]
    public void GemAndGoldTabShowsItsPacksAndGoldBoughtForGemsIsKept()
    {
        PanelShop shop = OpenShopTab(3);
        // Each gem pack row shows its sheet amount, in the order of the sheet dictionary's values.
        Assert.Equal(ShopGemSheet.GetDictionary().Values.Select(g => g.gems.ToString()), shop.txtValueShopGemNormals.Select(t => t.text));
        Assert.All(shop.txtPriceShopGemNormals, t => Assert.NotEmpty(t.text));
        Assert.Equal(new[] { "5000", "50 <sprite=3>" }, new[] { shop.txtValueShopGoldNormals[0].text, shop.txtPriceShopGoldNormals[0].text });
        // Only four gold rows carry text; the remaining value labels are empty.
        Assert.Equal(4, shop.txtValueShopGoldNormals.Count(t => t.text != ""));
        // Worked example: 60 gems buy the first gold pack for 50, leaving 10 gems and 5000 gold.
        // The relaunch must keep both. A second try with 10 gems changes nothing and opens the
        // not-enough popup.
        Units.AddGem(60);

        shop.btnBuyGold[0].onClick.Invoke();
        Assert.Equal((10, 5000), (Units.Gem, Units.Money));
        shop = OpenShopTab(3);
        Assert.Equal((10, 5000), (Units.Gem, Units.Money));
        shop.btnBuyGold[0].onClick.Invoke();
        Assert.Equal((10, 5000), (Units.Gem, Units.Money));
        Assert.Equal(shop.popupNotEnough, ZUIManager.Instance.CurActivePopup);
        Assert.Equal("Not enough gem", shop.txtTitlePopupNotEnough.text);
    }

    [Fact]
    public void ModuleRowIsSoldOnceForGoldAndStaysSoldAfterARelaunch()
    {
        PanelShop shop = OpenShopTab(2);
        ItemShopModule row = shop.itemShopAircraftModules[0];
        var (kind, module) = ShopHandler.Instance.listItemModuleAircraftInShop.First();
        // Module rows are priced in gold, shown as the amount followed by a sprite tag, and every
        // wingman and device row ends with the same tag.
        Assert.Equal(module.GoldToBuy + " <sprite=2>", row.txtPrice.text);
        Assert.All(shop.itemShopWingmanModules.Concat(shop.itemShopDeiviceModules), m => Assert.EndsWith("<sprite=2>", m.txtPrice.text));
        // With zero gold the first tap only opens the not-enough popup and leaves the module
        // unbought.
        row.btnBuyItem.onClick.Invoke();
        Assert.Equal("Not enough gold", shop.txtTitlePopupNotEnough.text);
        Assert.False(module.IsBought);

        // Adding exactly the price makes the second tap spend the balance down to 0 and add the
        // row's module count to that aircraft.
        Units.AddMoney(module.GoldToBuy);
        int before = AircraftHandler.Instance.GetAircraftInfo(kind).moduleNumber;
        row.btnBuyItem.onClick.Invoke();
        Assert.Equal((0, "Sold"), (Units.Money, row.txtPrice.text));
        Assert.Equal(before + module.NumberOfModule, AircraftHandler.Instance.GetAircraftInfo(kind).moduleNumber);
        // After the relaunch the row still reads Sold and its buy button is disabled, so the sold
        // state is saved.
        shop = OpenShopTab(2);
        Assert.Equal("Sold", shop.itemShopAircraftModules[0].txtPrice.text);
        Assert.False(shop.itemShopAircraftModules[0].btnBuyItem.interactable);
    }

    [Fact]
    public void ContainerBoughtForGemsOpensInTheContainerPopupAndShortGemsChangeNothing()
    {
        PanelShop shop = OpenShopTab(1);
        Assert.Equal("100 <sprite=3>", shop.txtPriceContainerSupplys[0].text);
        // The Bronze container costs 100 gems; with 0 gems the buy button in its popup opens the
        // not-enough popup instead.
        shop.btnOpenPopupContainerSupplys[0].onClick.Invoke();
        Popup popup = shop.popupContainerSupplys[0];
        Assert.Equal(popup, ZUIManager.Instance.CurActivePopup);
        Assert.Equal("100 <sprite=3>", shop.txtPricePopupContainerSupplys[0].text);
        Button buy = popup.GetComponentInChildren<Button>();
        buy.onClick.Invoke();
        Assert.Equal(shop.popupNotEnough, ZUIManager.Instance.CurActivePopup);
        Assert.Equal(0, Units.Gem);

        shop.btnOpenShopNot.onClick.Invoke();
        // Worked example: 150 gems minus the 100 price leaves 50, and the bought container waits
        // in the container popup as x1.
        Units.AddGem(150);
        buy.onClick.Invoke();
        PopupReceiveRewardContainer containers = ContainerPopup();
        Assert.Equal(("Bronze Container", "x1", 50), (containers.txtNameContainer.text, containers.txtAmountContainer.text, Units.Gem));
        containers.btnOpenContainer.onClick.Invoke();
        Assert.StartsWith("+", containers.txtRewards.text);
        // With the only container opened, the second tap closes the container popup and the buy
        // popup is active again; the relaunch then keeps the 50 gems.
        containers.btnOpenContainer.onClick.Invoke();
        Assert.Equal(popup, ZUIManager.Instance.CurActivePopup);
        OpenShopTab(1);
        Assert.Equal(50, Units.Gem);
    }

    [Fact]
    public void ContainersQueuedAfterTheFirstKindFollowInTheirOrder()
    {
        OpenShopTab(1);
        ZUIManager.Instance.OpenPopup("Popup_UIPanelOpenShopContainer");
        PopupReceiveRewardContainer popup = ContainerPopup();
        // ForceOpenShop loads kind 0 with one container, and AddStoreNextIndexContainer queues
        // kind 4 with two, so the popup holds a queue to work through.
        popup.ForceOpenShop(0, 1);
        popup.AddStoreNextIndexContainer(4, 2);

        // Opening the first kind moves on to the queued kind, shown by name with its full count of
        // x2.
        popup.btnOpenContainer.onClick.Invoke();
        Assert.Equal(("Chapter Container", "x2"), (popup.txtNameContainer.text, popup.txtAmountContainer.text));
        popup.ForceOpenShop(1, 1);
        // After forcing kind 1 with one container, opening it shows that kind's name with its
        // count now x0.
        popup.btnOpenContainer.onClick.Invoke();
        Assert.Equal(("Silver Container", "x0"), (popup.txtNameContainer.text, popup.txtAmountContainer.text));
    }

    [Fact]
    public void AdsContainerIsClaimedAfterAVideoAndTheNextWaits()
    {
        PanelShop shop = OpenShopTab(1);
        shop.containerSupplyAds[0].btnOpenContainerSupplyAds.onClick.Invoke();
        Assert.Equal(shop.popupContainerAds, ZUIManager.Instance.CurActivePopup);
        Button claim = shop.btnWatchClaimContainerInPopup.GetComponent<Button>();
        Assert.True(claim.gameObject.activeSelf);
        // Without a rewarded video available the claim does nothing, and the day's ads index stays
        // 0.
        claim.onClick.Invoke();
        Assert.Equal(0, ShopHandler.Instance.GetCurrentShopAdsIndex());

        // The test hook on the IronSource agent makes a video available, so the next claim
        // succeeds at once.
        IronSource.Agent.SetRewardedVideoAvailableForTest(true);
        claim.onClick.Invoke();
        Assert.False(claim.gameObject.activeSelf);
        PopupReceiveRewardContainer containers = ContainerPopup();
        // The ads container shown is combo 3 of the shop's list, one of it.
        Assert.Equal((ShopHandler.Instance.GetListComboInShop()[3].Name, "x1"), (containers.txtNameContainer.text, containers.txtAmountContainer.text));
        containers.btnOpenContainer.onClick.Invoke();
        PlayerLoop.Frame();
        // The first ads slot now reads Done while the second waits on its clock, and after a
        // relaunch the saved ads index is 1.
        Assert.Equal("Done", shop.containerSupplyAds[0].txtTimerContainerSupplyAds.text);
        Assert.False(shop.containerSupplyAds[1].clockContainer.IsCompleteCountDownTime());
        OpenShopTab(1);
        Assert.Equal(1, ShopHandler.Instance.GetCurrentShopAdsIndex());
    }

    [Fact]
    public void StarterPackOpensWithItsPriceGrantsNothingUnpaidAndItsContainersFollowTheSummary()
    {
        PanelShop shop = OpenShopTab(0);
        UIOfferManager offers = UIOfferManager.Instance;
        shop.uiOffers[0].btnOpenPopup.onClick.Invoke();
        Popup offer = offers.popupOfferStarterPack;
        Assert.Equal(offer, ZUIManager.Instance.CurActivePopup);
        // The offer row's sale price also appears in the popup, found by child name.
        Assert.Equal(shop.uiOffers[0].txtPriceSale.text, offer.transform.FindInChildren("txtPriceSale").GetComponent<TextMeshProUGUI>().text);
        // Tapping buy only starts the purchase; gems and gold stay 0 until the store completes it.
        offer.transform.FindInChildren("btnBuyOffer").GetComponent<Button>().onClick.Invoke();
        Assert.Equal((0, 0), (Units.Gem, Units.Money));

        InAppPurchasing.CompletePurchaseForTest("package_starter_pack");
        // Half a simulated second lets the completion run through the frame loop before the
        // results are read.
        PlayerLoop.Run(0.5f);
        Assert.Equal((100, 10000), (Units.Gem, Units.Money));
        Assert.False(offer.gameObject.activeSelf);
        // Once bought, the offer row hides its price button's parent, and the purchase summary
        // lists the 10000 gold in its fifth box.
        Assert.False(shop.uiOffers[0].btnPriceOffer.transform.parent.gameObject.activeSelf);
        Assert.Equal("10000", offers.boxItemPurchaseCompletes[4].txtAmount.text);
        // Closing the summary hands the pack's two Bronze containers to the container popup.
        offers.btnClosePopupShowPurchaseComplete.onClick.Invoke();
        PopupReceiveRewardContainer containers = ContainerPopup();
        Assert.Equal(("Bronze Container", "x2"), (containers.txtNameContainer.text, containers.txtAmountContainer.text));
    }

    [Fact]
    public void SupplyAndPremiumOffersOpenWithTheirContents()
    {
        PanelShop shop = OpenShopTab(0);
        UIOfferManager offers = UIOfferManager.Instance;
        shop.uiOffers[3].btnOpenPopup.onClick.Invoke();
        Popup supply = offers.popupOfferSupplyPack;
        // Row 3 opens the supply pack, whose popup lists the 100 gems among its children.
        Assert.Equal("SUPPLY PACK I", supply.transform.FindInChildren("txtTitlePack").GetComponent<TextMeshProUGUI>().text);
        Assert.Contains("+100", supply.transform.GetChild(8).GetComponent<TextMeshProUGUI>().text);
        supply.transform.FindInChildren("btnBuyOffer").GetComponent<Button>().onClick.Invoke();
        InAppPurchasing.CompletePurchaseForTest("package_supply_pack_1");
        PlayerLoop.Run(2f);
        Assert.Equal((offers.popupShowPurchaseComplete, 100), (ZUIManager.Instance.CurActivePopup, Units.Gem));
        offers.btnClosePopupShowPurchaseComplete.onClick.Invoke();
        // As with the starter pack, closing the summary leads to the container popup, here with
        // two containers.
        Assert.Equal("x2", ContainerPopup().txtAmountContainer.text);
        Assert.Equal(3, supply.transform.GetChild(3).GetSiblingIndex());

        shop.uiOffers[2].btnOpenPopup.onClick.Invoke();
        Assert.Equal(shop.uiOffers[2].txtPriceSale.text, offers.popupOfferPremium.transform.FindInChildren("txtPriceSale").GetComponent<TextMeshProUGUI>().text);
        // Row 1 and its end-time counter are shown only while the Christmas event has an offer, so
        // the expected state is taken from the event manager rather than from the clock.
        bool christmas = XmasEventManager.Instance.GetOffer() != null;
        Assert.Equal(christmas, shop.uiOffers[1].btnPriceOffer.transform.parent.gameObject.activeSelf);
        Assert.Equal(christmas, shop.GetComponentInChildren<XmasSetOfferEndTime>(true).gameObject.activeSelf);

        // Under a subscription the premium offer shows sold, and the tab visited again opens it once a tap.
        SubscriptionOfferWrapper.BuySubscriptionOffer("PremiumStatusSubscription");
        // Revisiting the tab redraws the rows under the subscription, and the test then counts
        // calls of the delegate cached for row 2.
        shop.btnOpenTabShop[0].onClick.Invoke();
        PlayerLoop.Frame();
        int opens = 0;
        shop.cacheFunctionShowPopupOffer[2] += () => opens++;
        // One tap runs the cached open action once, and the row's price reads SOLD.
        shop.uiOffers[2].btnOpenPopup.onClick.Invoke();
        Assert.Equal(("SOLD", 1), (shop.uiOffers[2].txtPriceSale.text, opens));
    }

    /// <summary>
    /// After the event, inside the equipment offer's window, the Christmas offer shows the icons of
    /// the aircraft, wingman and device that its packs grant; unpaid, a pack grants nothing.
    /// </summary>
    [Fact]
    public void ChristmasEquipmentOfferShowsTheItemsItsPacksGrant()
    {
        // The offset makes DateTime1945 report a fixed moment, whatever the device clock says.
        DateTime1945.DeviceClockOffset = new System.DateTime(2019, 1, 5, 12, 0, 0) - System.DateTime.Now;
        PanelShop shop = OpenShopTab(0);
        shop.uiOffers[1].btnOpenPopup.onClick.Invoke();
        Transform offer = UIOfferManager.Instance.popupOfferChristmas.transform;
        Assert.Equal(offer, ZUIManager.Instance.CurActivePopup.transform);
        // Each PackBell child holds an IconItem image; packs 1 to 3 are compared with the resource
        // icons indexed by the kind's enum value.
        Sprite Icon(int pack) => offer.FindInChildren("PackBell" + pack).FindInChildren("IconItem").GetComponent<Image>().sprite;
        Assert.Equal(ResourceChapter.Instance.iconAircraftKinds[(int)AircraftKind.BeechcraftModel17Staggerwing], Icon(1));
        Assert.Equal(ResourceChapter.Instance.iconWingManKinds[(int)WingmanKind.RyanST], Icon(2));
        Assert.Equal(ResourceChapter.Instance.iconDeviceKinds[(int)DeviceKind.Snowball], Icon(3));

        // The unpaid tap leaves the aircraft unbought; only completing the xmas aircraft product
        // marks it Bought.
        offer.FindInChildren("btnBuyBell1").GetComponent<Button>().onClick.Invoke();
        PlayerLoop.Run(0.5f);
        Assert.NotEqual(EquipmentState.Bought, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.BeechcraftModel17Staggerwing).state);
        InAppPurchasing.CompletePurchaseForTest("package_xmas_aircraft");
        PlayerLoop.Run(0.5f);
        Assert.Equal(EquipmentState.Bought, AircraftHandler.Instance.GetAircraftInfo(AircraftKind.BeechcraftModel17Staggerwing).state);
    }

    [Fact]
    public void OfferIconOpensItsOfferAndTheBookOpens()
    {
        OpenShopTab(0);
        IconOfferMenu icons = Object.FindObjectOfType<IconOfferMenu>();
        // Every store item rect holds four pack rects, and the test expects item 2's first pack to
        // be visible and to open the starter pack popup.
        Assert.All(icons.rectStoreItems, r => Assert.Equal(4, r.rectPacks.Length));
        Assert.True(icons.rectStoreItems[2].rectPacks[0].gameObject.activeSelf);
        icons.rectStoreItems[2].rectPacks[0].GetComponent<Button>().onClick.Invoke();
        Assert.Equal(UIOfferManager.Instance.popupOfferStarterPack, ZUIManager.Instance.CurActivePopup);

        ZUIManager.Instance.Back();
        // The book offer button is found by name under the UIMainMenu menu, which Single requires
        // to be unique.
        ZUIManager.Instance.AllMenus.Single(m => m.name == "UIMainMenu").transform.FindInChildren("btnOpenBookOffer").GetComponent<Button>().onClick.Invoke();
        UIBookOfferIAP book = (UIBookOfferIAP)ZUIManager.Instance.CurActivePopup;
        // One simulated second lets the book's animators come up before their objects are checked;
        // NextPage then sets currentPage to 1.
        PlayerLoop.Run(1f);
        Assert.All(book.lstAnimatorBookOffer, a => Assert.True(a.gameObject.activeSelf));
        book.NextPage();
        Assert.Equal(1, book.currentPage);
    }
}
