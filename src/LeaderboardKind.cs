/// <summary>
/// The leaderboard modes. The UI casts its button index and its slot index straight to this, and
/// generated rivals get an achievement record for every kind after the first, so PvP comes first.
/// </summary>
public enum LeaderboardKind
{
    PvP,
    Bombarding,
    Protect
}
