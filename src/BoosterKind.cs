/// <summary>
/// Indexed by BoostHandler and keyed in BoostInfoSheet by its int value (numberOrder), so the
/// values run 0..n-1 without gaps.
/// </summary>
public enum BoosterKind
{
    BackUpFuel,
    RefinedAmmo,
    RefinedGun,
    SystemOverclocking
}
