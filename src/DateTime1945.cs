using System;
using System.Globalization;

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
        Calendar calendar = CultureInfo.InvariantCulture.Calendar;
        DateTime d1 = date1.Date.AddDays(-(((int)calendar.GetDayOfWeek(date1) + 6) % 7));
        DateTime d2 = date2.Date.AddDays(-(((int)calendar.GetDayOfWeek(date2) + 6) % 7));
        return d1 == d2;
    }
}
