using System;
using MoreMountains.Tools;

/// <summary>
/// The player's money, gems, energy and golden modules. Each is saved under its GameUnit name on
/// every change and read back on the next launch; a new player starts with START_ENERGY energy
/// and none of the rest.
/// </summary>
public class GameUnitWrapper : Singleton<GameUnitWrapper>
{
    const int START_ENERGY = 30;

    private int money;
    private int gem;
    private int energy;
    private int moduleGoldenAircraft;
    private int moduleGoldenWingman;
    private int moduleGoldenDevice;

    /// <summary>
    /// Each event starts with an empty handler, so Invoke never meets a null delegate even with no
    /// subscribers. Listeners get the new total.
    /// </summary>
    public static event Action<int> OnMoneyChanged = (int a) => { };
    public static event Action<int> OnGemChanged = (int a) => { };
    public static event Action<int> OnEnergyChanged = (int a) => { };

    public int Money { get { return money; } }
    public int Gem { get { return gem; } }
    public int Energy { get { return energy; } }
    public int ModuleGoldenAircraft { get { return moduleGoldenAircraft; } }
    public int ModuleGoldenWingman { get { return moduleGoldenWingman; } }
    public int ModuleGoldenDevice { get { return moduleGoldenDevice; } }

    protected override void Awake()
    {
        base.Awake();
        money = Load(GameUnit.Money, 0);
        gem = Load(GameUnit.Gem, 0);
        energy = Load(GameUnit.Energy, START_ENERGY);
        moduleGoldenAircraft = Load(GameUnit.ModuleGoldenAircraft, 0);
        moduleGoldenWingman = Load(GameUnit.ModuleGoldenWingman, 0);
        moduleGoldenDevice = Load(GameUnit.ModuleGoldenDevice, 0);
    }

    private int Load(GameUnit unit, int startValue)
    {
        if (!SaveLoadHandler.Exist(unit.ToString()))
        {
            SaveLoadHandler.Save<int>(unit.ToString(), startValue);
        }

        return SaveLoadHandler.Load<int>(unit.ToString());
    }

    private void Save(GameUnit unit, int value)
    {
        SaveLoadHandler.Save<int>(unit.ToString(), value);
    }

    /// <summary>
    /// Takes amount through add when owned covers it; false and nothing changed when it does not.
    /// </summary>
    private static bool Spend(int owned, int amount, Action<int> add)
    {
        if (amount > owned)
        {
            return false;
        }

        add(-amount);
        return true;
    }

    public void AddMoney(int amount)
    {
        money += amount;
        Save(GameUnit.Money, money);
        OnMoneyChanged.Invoke(money);
    }

    /// <summary>
    /// Returns false and changes nothing when amount exceeds the money owned, so callers charge
    /// and check in one step. Spending exactly the amount owned leaves zero.
    /// </summary>
    public bool MinusMoney(int amount)
    {
        return Spend(money, amount, AddMoney);
    }

    public void AddGem(int amount)
    {
        gem += amount;
        Save(GameUnit.Gem, gem);
        OnGemChanged.Invoke(gem);
    }

    /// <summary>
    /// Returns false and changes nothing when amount exceeds the gems owned.
    /// </summary>
    public bool MinusGem(int amount)
    {
        return Spend(gem, amount, AddGem);
    }

    public void AddEnergy(int amount)
    {
        energy += amount;
        Save(GameUnit.Energy, energy);
        OnEnergyChanged.Invoke(energy);
    }

    public void AddModuleGoldenAircraft(int amount)
    {
        moduleGoldenAircraft += amount;
        Save(GameUnit.ModuleGoldenAircraft, moduleGoldenAircraft);
    }

    public void AddModuleGoldenWingman(int amount)
    {
        moduleGoldenWingman += amount;
        Save(GameUnit.ModuleGoldenWingman, moduleGoldenWingman);
    }

    public void AddModuleGoldenDevice(int amount)
    {
        moduleGoldenDevice += amount;
        Save(GameUnit.ModuleGoldenDevice, moduleGoldenDevice);
    }

    /// <summary>
    /// The golden module spenders return false and change nothing when amount exceeds the modules
    /// owned, like EquipmentInfo.MinusModule.
    /// </summary>
    public bool MinusModuleGoldenAircraft(int amount)
    {
        return Spend(moduleGoldenAircraft, amount, AddModuleGoldenAircraft);
    }

    public bool MinusModuleGoldenWingman(int amount)
    {
        return Spend(moduleGoldenWingman, amount, AddModuleGoldenWingman);
    }

    public bool MinusModuleGoldenDevice(int amount)
    {
        return Spend(moduleGoldenDevice, amount, AddModuleGoldenDevice);
    }
}
