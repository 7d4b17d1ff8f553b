using System.Linq;
using EasyMobile;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopScreenTests : Game
{
    /// <summary>The menu's shop panel with its four tabs, on the tab tapped.</summary>
    PanelShop OpenShopTab(int tab)
    {
        Screens.Menu(Launch);
        PanelShop shop = Screens.Create<PanelShop>(s =>
        {
            s.btnOpenTabShop = Screens.Blanks<Button>(4);
            s.shopTabs = Screens.Objects(4);
            s.redDotNotifyTabShops = Screens.Objects(4);
            s.uiOffers = Enumerable.Range(0, 4).Select(i => Screens.Row<PanelShop.UIOffer>(o => o.btnPriceOffer = Screens.Blanks<Button>(1)[0])).ToArray();
            s.txtValueShopGoldNormals = Screens.Blanks<TextMeshProUGUI>(2);
            s.txtPriceShopGoldNormals = Screens.Blanks<TextMeshProUGUI>(2);
            s.btnBuyGold = Screens.Blanks<Button>(2);
        });
        PlayerLoop.Frame();
        shop.btnOpenTabShop[tab].onClick.Invoke();
        PlayerLoop.Frame();
        return shop;
    }

    /// <summary>The menu's container popup, as its prefab holds the script.</summary>
    static PopupReceiveRewardContainer ContainerPopup()
    {
        return ZUIManager.Instance.AllPopups.Single(p => p.name == "Popup_UIPanelOpenShopContainer").GetComponent<PopupReceiveRewardContainer>();
    }

    [Fact]
    public void GoldPackTappedExchangesGemsForGoldAndShortGemsOpenTheNotEnoughPopup()
    {
        PanelShop shop = OpenShopTab(3);
        Assert.Equal("5000", shop.txtValueShopGoldNormals[0].text);
        Assert.Equal("50 <sprite=3>", shop.txtPriceShopGoldNormals[0].text);
        Units.AddGem(60);

        shop.btnBuyGold[0].onClick.Invoke();
        Assert.Equal((10, 5000), (Units.Gem, Units.Money));

        shop.btnBuyGold[0].onClick.Invoke();
        Assert.Equal((10, 5000), (Units.Gem, Units.Money));
        Assert.Equal(shop.popupNotEnough, ZUIManager.Instance.CurActivePopup);
        Assert.Equal("Not enough gem", shop.txtTitlePopupNotEnough.text);
    }

    [Fact]
    public void StarterPackIsSoldOnceTheStoreCompletesItAndItsContainersOpenAfterTheSummary()
    {
        PanelShop shop = OpenShopTab(0);
        Popup offer = Screens.Create<Popup>(p => { }, false);
        foreach (string name in new[] { "txtPriceOriginal", "txtPriceSale" }) Placeholders.Create(name, offer.transform, typeof(TextMeshProUGUI));
        Button buy = Placeholders.Create("btnBuyOffer", offer.transform, typeof(Button)).GetComponent<Button>();
        UIOfferManager offers = Screens.Create<UIOfferManager>(o =>
        {
            o.popupOfferStarterPack = offer;
            o.backgroundPurchaseCompletes = Screens.Blanks<RectTransform>(2);
            o.boxItemPurchaseCompletes = Enumerable.Range(0, 6).Select(i => Screens.Row<UIOfferManager.BoxItemPurchaseComplete>(b => b.imgIcon = Screens.Blanks<Image>(1)[0])).ToArray();
        });
        PopupReceiveRewardContainer popup = ContainerPopup();
        GameObject containers = popup.gameObject;

        shop.uiOffers[0].btnOpenPopup.onClick.Invoke();
        Assert.Equal(offer, ZUIManager.Instance.CurActivePopup);
        buy.onClick.Invoke();
        Assert.Equal(OfferPackageState.Unlock, ShopHandler.Instance.GetOfferInfo(OfferKind.StarterPack).state);

        InAppPurchasing.CompletePurchaseForTest("package_starter_pack");
        PlayerLoop.Run(0.5f);
        Assert.False(offer.gameObject.activeSelf);
        Assert.False(shop.uiOffers[0].btnPriceOffer.transform.parent.gameObject.activeSelf);
        Assert.Equal("10000", offers.boxItemPurchaseCompletes[4].txtAmount.text);
        Assert.False(ZUIManager.Instance.EscIsBack);

        offers.btnClosePopupShowPurchaseComplete.onClick.Invoke();
        Assert.Equal(containers, ZUIManager.Instance.CurActivePopup.gameObject);
        Assert.Equal("Bronze Container", popup.txtNameContainer.text);
        Assert.Equal("x2", popup.txtAmountContainer.text);
        popup.btnOpenContainer.onClick.Invoke();
        Assert.StartsWith("+", popup.txtRewards.text);
        popup.btnOpenContainer.onClick.Invoke();
        Assert.Equal("x0", popup.txtAmountContainer.text);
        popup.btnOpenContainer.onClick.Invoke();
        Assert.False(containers.activeSelf);
    }

    [Fact]
    public void ContainersQueuedAfterTheFirstKindFollowInTheirOrder()
    {
        Screens.Menu(Launch);
        PopupReceiveRewardContainer popup = ContainerPopup();
        ZUIManager.Instance.OpenPopup(popup.GetComponent<Popup>());
        popup.ForceOpenShop(0, 1);
        popup.AddStoreNextIndexContainer(4, 2);

        popup.btnOpenContainer.onClick.Invoke();
        Assert.Equal(("Chapter Container", "x2"), (popup.txtNameContainer.text, popup.txtAmountContainer.text));
        popup.ForceOpenShop(1, 1);
        popup.btnOpenContainer.onClick.Invoke();
        Assert.Equal(("Silver Container", "x0"), (popup.txtNameContainer.text, popup.txtAmountContainer.text));
    }
}
