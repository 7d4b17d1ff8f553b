using DataSheet.GameData;

/// <summary>
/// Facts about the game's data that several screens need.
/// </summary>
public class GameDataInfo
{
    /// <summary>
    /// The difficulty as the analytics name it: the kind's name in lower case, e.g. "medium".
    /// </summary>
    public static string ConvertToFireBaseDifficult(DifficultKind difficult)
    {
        return difficult.ToString().ToLower();
    }

    /// <summary>
    /// The highest pilot rank, the last row of the rank sheet, which is keyed from 0.
    /// </summary>
    public static int GetUserMaxRank()
    {
        return PilotRankSheet.GetDictionary().Count - 1;
    }
}
