/// <summary>
/// The effect index UISlotUpgrade.PoolEffectUpgrade takes; it plays the same upgrade effect for
/// every index.
/// </summary>
public static class UpgradeKind
{
    public const int Upgrade = 0;
}
