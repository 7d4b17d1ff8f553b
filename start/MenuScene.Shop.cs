using System;
using System.Linq;
using ScrollSnapExtension;
using SuperScrollView;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The Menu scene's shop page and offers.</summary>
public static partial class MenuScene
{
    /// <summary>The shop page's prefab.</summary>
    static void Shop(PanelShop s)
    {
        // Four tabs (offers, containers, gems, gold), four offers, two gold packs.
        s.btnOpenTabShop = Many<Button>(4, s.transform);
        s.shopTabs = Many<GameObject>(4, s.transform);
        s.redDotNotifyTabShops = Many<GameObject>(4, s.transform);
        s.uiOffers = Enumerable.Range(0, 4).Select(i => Row<PanelShop.UIOffer>(s.transform, o => { })).ToArray();
        s.txtValueShopGoldNormals = Many<TextMeshProUGUI>(2, s.transform);
        s.txtPriceShopGoldNormals = Many<TextMeshProUGUI>(2, s.transform);
        s.btnBuyGold = Many<Button>(2, s.transform);
    }

    /// <summary>The offers' popups and the purchase summary.</summary>
    static void OfferManager(UIOfferManager o)
    {
        // The purchase summary: the starter pack's and the Christmas offer's backgrounds, six boxes.
        o.backgroundPurchaseCompletes = Many<RectTransform>(2, o.transform);
        o.boxItemPurchaseCompletes = Enumerable.Range(0, 6).Select(i => Row<UIOfferManager.BoxItemPurchaseComplete>(o.transform, b => { })).ToArray();
    }

    /// <summary>The shop's and offers' objects in the scene.</summary>
    static void ShopObjects(Transform canvas, Menu home)
    {
    }
}
