/// <summary>
/// The containers a reward can give, in the order of the container sheet and the container icons.
/// Reward sheets name them exactly, and each name holds the Chest unit's name.
/// </summary>
public enum ChestKind
{
    BronzeChest,
    SilverChest,
    GoldChest
}
