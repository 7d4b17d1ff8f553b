/// <summary>
/// Plain data holder for a special campaign level: its number, stars, state and mission name.
/// </summary>
public class CampainSpecialLevel
{
    public int number;
    public int numberOfStar;
    public LevelStateData state;
    public string missionName;
}
