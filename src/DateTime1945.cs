using System;

/// <summary>
/// The game's clock: every date the game saves or compares is read here.
/// </summary>
public static class DateTime1945
{
    /// <summary>
    /// How far the device's clock is set from the true time: zero, but where a test sets the
    /// device's date, as a player could.
    /// </summary>
    public static TimeSpan DeviceClockOffset;

    public static DateTime Now
    {
        get { return DateTime.Now + DeviceClockOffset; }
    }

    public static DateTime UTCNow
    {
        get { return DateTime.UtcNow + DeviceClockOffset; }
    }

    /// <summary>
    /// Weeks start on Monday.
    /// </summary>
    public static bool IsDatesInSameWeek(DateTime date1, DateTime date2)
    {
        return date1.StartOfWeek(DayOfWeek.Monday) == date2.StartOfWeek(DayOfWeek.Monday);
    }
}
