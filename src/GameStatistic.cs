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
