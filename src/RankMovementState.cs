/// <summary>
/// How a leaderboard entry's rank moved since the board was last sorted.
/// </summary>
public enum RankMovementState
{
    Up,
    Down,
    Unchanged
}
