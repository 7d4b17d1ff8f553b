using System;

/// <summary>
/// The game's clock: every date the game saves or compares is read here.
/// </summary>
public static class DateTime1945
{
    public static DateTime Now
    {
        get { return DateTime.Now; }
    }

    public static DateTime UTCNow
    {
        get { return DateTime.UtcNow; }
    }

    /// <summary>
    /// Weeks start on Monday.
    /// </summary>
    public static bool IsDatesInSameWeek(DateTime date1, DateTime date2)
    {
        return date1.StartOfWeek(DayOfWeek.Monday) == date2.StartOfWeek(DayOfWeek.Monday);
    }
}
