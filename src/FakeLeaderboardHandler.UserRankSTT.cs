public partial class FakeLeaderboardHandler
{
    /// <summary>
    /// Leaderboard places from 1; the first three win a medal, so Fourth is the first without one.
    /// </summary>
    public enum UserRankSTT
    {
        First = 1,
        Second,
        Third,
        Fourth
    }
}
