/*
 * Keeps the top bar's energy, gold and gem labels in sync with GameUnitWrapper's change events,
 * subscribing and seeding current values in Start and unsubscribing in OnDestroy. A premium
 * subscription check, run on enable and on the shop's purchase event, swaps the energy icon to a
 * gold sprite and the energy label to a fixed text; nothing here clears that state afterward.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;

public class FixedUITopManager : MonoBehaviour
{
    public TextMeshProUGUI txtEnergy;
    public TextMeshProUGUI txtGold;
    public TextMeshProUGUI txtGem;
    private Image iconDogTag;
    const string NAME_GROUP_ENERGY = "groupEnergys";
    const string NAME_GROUP_ICON = "icon";
    /// <summary>
    /// Once true, OnEnergyChanged ignores the energy value and later subscription checks do
    /// nothing.
    /// </summary>
    bool isActiveSupcription;
    const string strFullEnergy = "Unlimited";
    private void Start()
    {
        GameUnitWrapper.OnEnergyChanged += OnEnergyChanged;
        GameUnitWrapper.OnMoneyChanged += OnMoneyChanged;
        GameUnitWrapper.OnGemChanged += OnGemChanged;
        ShopHandler.Instance.OnBuyPremiumSubscription += OnBuyPremiumSubription;
        OnEnergyChanged(GameUnitWrapper.Instance.Energy);
        OnMoneyChanged(GameUnitWrapper.Instance.Money);
        OnGemChanged(GameUnitWrapper.Instance.Gem);
    }

    private void OnEnable()
    {
        OnBuyPremiumSubription();
    }

    void OnBuyPremiumSubription()
    {
        if (!isActiveSupcription)
        {
            if (iconDogTag == null)
            {
                // Looked up on first use, because OnEnable calls this before Start runs; the
                // target is the child named icon under the energy group.
                iconDogTag = UbhTransformExtention.FindInChildren(UbhTransformExtention.FindInChildren(this.transform, NAME_GROUP_ENERGY), NAME_GROUP_ICON).GetComponent<Image>();
            }

            var premiumSubscription = SubscriptionOfferWrapper.IsInSubscription("PremiumStatusSubscription");
            if (premiumSubscription)
            {
                isActiveSupcription = true;
                iconDogTag.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconEnergyGold;
                iconDogTag.SetNativeSize();
                // Refreshes the label at once so the fixed text shows without waiting for an
                // energy change.
                OnEnergyChanged(GameUnitWrapper.Instance.Energy);
            }
        }
        
    }

    private void OnDestroy()
    {
        GameUnitWrapper.OnEnergyChanged -= OnEnergyChanged;
        GameUnitWrapper.OnMoneyChanged -= OnMoneyChanged;
        GameUnitWrapper.OnGemChanged -= OnGemChanged;
        ShopHandler.Instance.OnBuyPremiumSubscription -= OnBuyPremiumSubription;
    }

    private void OnGemChanged(int gem)
    {
        txtGem.SetText("{0}",gem);
    }

    private void OnMoneyChanged(int money)
    {
        txtGold.SetText("{0}", money);
    }

    private void OnEnergyChanged(int energy)
    {
        if (isActiveSupcription)
        {
            txtEnergy.SetText(strFullEnergy);
            return;
        }
        // Shows energy over a fixed maximum of 100, for example 45/100; the value is not clamped.
        txtEnergy.SetText("{0}/{1}", energy, 100);
    }

}
