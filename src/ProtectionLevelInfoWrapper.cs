using DataSheet.GameData;

public class ProtectionLevelInfoWrapper
{
    /// <summary>
    /// Each call builds a new instance, so the random booster kind can differ between calls for
    /// the same difficulty.
    /// </summary>
    public static ProtectionLevelInfo GetProtectionLevelInfo(int difficult)
    {
        return new ProtectionLevelInfo(difficult);
    }

    public static int GetPilotRankByDifficult(int difficult)
    {
        return ProtectionLevelInfoSheet.Get(difficult).pilotRankRequired;
    }

    public static int GetEnemyInfoChapterDifficult(int difficult)
    {
        return ProtectionLevelInfoSheet.Get(difficult).enemyInfoChapter;
    }
}
