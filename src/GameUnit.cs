/// <summary>
/// Every kind of thing the player can own or be rewarded. The int values are stored and compared:
/// the Xmas sheet's module rewards parse to 3..5 and 8..10, and the shop walks the values 0..n-1
/// in order with the craft kinds after every kind it sells.
/// </summary>
public enum GameUnit
{
    Energy,
    Money,
    Gem,
    ModuleAircraft,
    ModuleWingman,
    ModuleDevice,
    HonorPoint,
    Boost,
    ModuleGoldenAircraft,
    ModuleGoldenWingman,
    ModuleGoldenDevice,
    CraftAircraft,
    CraftWingman,
    CraftDevice,
    Chest
}
