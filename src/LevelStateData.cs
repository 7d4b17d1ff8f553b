/// <summary>
/// State of a campaign level or chapter: locked until the one before is passed, then unlocked,
/// then passed once cleared.
/// </summary>
public enum LevelStateData
{
    Locking,
    Unlocked,
    Passed
}
