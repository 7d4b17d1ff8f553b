/// <summary>
/// The week-end medals, best first. Their count is the number of top ranks that earn one.
/// </summary>
public enum LeaderboardMedal
{
    Gold,
    Silver,
    Bronze
}
