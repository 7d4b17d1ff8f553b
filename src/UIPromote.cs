using System;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "UI-Promote" popup: a level whose cost is paid in modules is reached here, with the item's
/// own modules and the golden ones. The upgrade tab it covers is handed over in
/// cacheObjectTabUpgrade and shown again when the popup closes.
/// </summary>
public class UIPromote : MonoBehaviour
{
    public TextMeshProUGUI txtNamePromote;
    public Slider sliderModule;
    public TextMeshProUGUI txtValueModule;
    public Button btnPromote;
    public Button btnClosePromote;

    [HideInInspector]
    public GameObject cacheObjectTabUpgrade;

    /// <summary>
    /// Refreshes the open popup's module bar; the shop calls it after selling modules.
    /// </summary>
    public static Action cacheRefreshSliderModule;

    public void SetupUIPromoteByAircraft(AircraftInfo aircraftInfo)
    {
        AircraftKind kind = aircraftInfo.id;
        SetupUIPromote(aircraftInfo.name,
            () => aircraftInfo.moduleNumber + Singleton<GameUnitWrapper>.Instance.ModuleGoldenAircraft,
            () => AircraftUpgradeInfoWrapper.GetGameUnitToUpgrade(aircraftInfo.GetLevel() + 1).Item2,
            () => Singleton<AircraftHandler>.Instance.Upgrade(kind));
    }

    public void SetupUIPromoteByWingman(WingmanInfo wingmanInfo)
    {
        WingmanKind kind = wingmanInfo.id;
        SetupUIPromote(wingmanInfo.name,
            () => wingmanInfo.moduleNumber + Singleton<GameUnitWrapper>.Instance.ModuleGoldenWingman,
            () => WingmanUpgradeInfoWrapper.GetGameUnitToUpgrade(wingmanInfo.GetLevel() + 1).Item2,
            () => Singleton<WingmanHandler>.Instance.Upgrade(kind));
    }

    /// <summary>
    /// The bar shows the modules owned against the cost, e.g. 6/10. A promote that succeeds closes
    /// the popup; one that fails leaves it open.
    /// </summary>
    private void SetupUIPromote(string namePromote, Func<int> getModule, Func<int> getCost, Func<bool> promote)
    {
        txtNamePromote.SetText(namePromote);
        cacheRefreshSliderModule = () =>
        {
            int module = getModule();
            int cost = getCost();
            sliderModule.value = Mathf.Clamp01((float)module / cost);
            txtValueModule.SetText("{0}/{1}", module, cost);
        };
        cacheRefreshSliderModule();

        btnPromote.onClick.RemoveAllListeners();
        btnPromote.onClick.AddListener(() =>
        {
            if (promote())
            {
                ClosePromote();
            }
        });
        btnClosePromote.onClick.RemoveAllListeners();
        btnClosePromote.onClick.AddListener(ClosePromote);
    }

    private void ClosePromote()
    {
        cacheRefreshSliderModule = null;
        ZUIManager.Instance.Back();
        cacheObjectTabUpgrade.SetActive(true);
    }
}
