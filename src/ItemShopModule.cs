using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One module on sale in the shop's module tab; PanelShop fills it.
/// </summary>
public class ItemShopModule : MonoBehaviour
{
    public Image imgIconItem;
    public TextMeshProUGUI txtAmount;
    public TextMeshProUGUI txtPrice;
    public Button btnBuyItem;
}
