/*
 * Maps a GameUnit to an icon sprite from the ResourceChapter singleton and resizes the Image to
 * that sprite's native size. The two methods differ only for kinds that have per-kind art:
 * SetupImageWithUnitKind indexes a kind array with indexKind, while SetupImageWithGameUnit shows a
 * random-module or default icon for those same kinds. Currency, honor point and golden module
 * kinds get the same sprite from both methods.
 */
using MoreMountains.Tools;
using UnityEngine.UI;

public class EzDataBindingMenu : Singleton<EzDataBindingMenu>
{
    /// <summary>
    /// Used when the exact kind is known, as for a claimed reward. indexKind is read only for
    /// ModuleAircraft, ModuleWingman, ModuleDevice, Boost and the three Craft kinds, and there it
    /// must be a valid index into the matching array; for example, ModuleDevice with indexKind 2
    /// takes iconDeviceKinds[2].
    /// </summary>
    public void SetupImageWithUnitKind(Image img, GameUnit gameUnit, int indexKind)
    {
        switch (gameUnit)
        {
            case GameUnit.Energy:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconEnergy;
                break;

            case GameUnit.Money:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconMoney;

                break;
            case GameUnit.Gem:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconGem;

                break;
            // Module and Craft kinds of the same family share one array, so ModuleAircraft and
            // CraftAircraft with the same index show the same icon.
            case GameUnit.ModuleAircraft:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconAircraftKinds[indexKind];

                break;
            case GameUnit.ModuleWingman:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconWingManKinds[indexKind];

                break;
            case GameUnit.ModuleDevice:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconDeviceKinds[indexKind];

                break;
            case GameUnit.HonorPoint:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconHonorPoint;

                break;
            case GameUnit.Boost:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconBoostKinds[indexKind];
                break;
            case GameUnit.ModuleGoldenAircraft:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconGoldenAircraftModule;
                break;
            case GameUnit.ModuleGoldenWingman:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconGoldenWingmanModule;
                break;
            case GameUnit.ModuleGoldenDevice:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconGoldenDeviceModule;
                break;
            case GameUnit.CraftAircraft:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconAircraftKinds[indexKind];

                break;
            case GameUnit.CraftWingman:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconWingManKinds[indexKind];

                break;
            case GameUnit.CraftDevice:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconDeviceKinds[indexKind];
                break;
        }
        // Runs for every kind; a kind with no case, such as Chest, leaves the previous sprite in
        // place and still resizes the Image to it.
        img.SetNativeSize();
    }
    /// <summary>
    /// Used when only the category is known, as in the daily gift grid; kinds with per-kind art get
    /// a placeholder icon instead of an indexed one.
    /// </summary>
    public void SetupImageWithGameUnit(Image img, GameUnit gameUnit)
    {
        switch (gameUnit)
        {
            case GameUnit.Energy:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconEnergy;
                break;

            case GameUnit.Money:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconMoney;

                break;
            case GameUnit.Gem:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconGem;

                break;
            // A random-module icon rather than a specific kind, unlike the indexed lookup in
            // SetupImageWithUnitKind.
            case GameUnit.ModuleAircraft:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconAircraftModuleRandom;

                break;
            case GameUnit.ModuleWingman:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconWingmanModuleRandom;

                break;
            case GameUnit.ModuleDevice:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconDeviceModuleRandom;

                break;
            case GameUnit.HonorPoint:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconHonorPoint;

                break;
            case GameUnit.Boost:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconBoostKindRandom;
                break;
            case GameUnit.ModuleGoldenAircraft:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconGoldenAircraftModule;
                break;
            case GameUnit.ModuleGoldenWingman:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconGoldenWingmanModule;
                break;
            case GameUnit.ModuleGoldenDevice:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconGoldenDeviceModule;
                break;
            // Craft kinds fall back to default icons here, while the Module kinds above use
            // random-module icons.
            case GameUnit.CraftAircraft:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconAircraftDefault;

                break;
            case GameUnit.CraftWingman:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconWingmanDefault;

                break;
            case GameUnit.CraftDevice:
                img.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconDeviceDefault;
                break;
        }
        // The size is reset here, so callers that scale the Image must do so after this call.
        img.SetNativeSize();
    }
}
