using System.Collections.Generic;
using MoreMountains.Tools;

/// <summary>
/// The statistics of the level being played, kept across the scene change so the results screen
/// can read them: the level, the money collected, the kills, the distance flown, the Christmas
/// rings and each wave's power for the analytics.
/// </summary>
public class GameStatistic : PersistentSingleton<GameStatistic>
{
    /// <summary>
    /// The global level number from 0, set when a campaign level is opened.
    /// </summary>
    public int currentlevel;
    public int moneyCollectNumber;
    public int enemyAircraftKilledNumber;
    public int enemyTankKilledNumber;
    public int enemyShipKilledNumber;
    public int enemyBossKilledNumber;
    public float flyKilometerNumber;
    public bool isOpenEventNoel;
    public int ring;
    public List<WavePowerInfoFireBase> listWavePowerInfoFireBase = new List<WavePowerInfoFireBase>();

    /// <summary>
    /// What is being tried in the "TryEquipment" scene, and its kind as an int; kept until the
    /// upgrade screen has opened on it.
    /// </summary>
    public TryEquipment equipmentKind;
    public int kindOfModuleToTry;

    /// <summary>
    /// Records the item to try and returns the scene that tries it.
    /// </summary>
    public string TryEquipment(TryEquipment kind, int kindOfModule)
    {
        equipmentKind = kind;
        kindOfModuleToTry = kindOfModule;
        return "TryEquipment";
    }

    public void ResetTryEquipmentStats()
    {
        equipmentKind = global::TryEquipment.None;
        kindOfModuleToTry = 0;
    }

    /// <summary>
    /// The money picked up during the level, which a loss pays and a win adds to its reward.
    /// </summary>
    public int MoneyCollect()
    {
        return moneyCollectNumber;
    }

    public class WavePowerInfoFireBase
    {
        public string Name;
        public float Power;
        public int deathBulletNumber;
    }
}
