using System;

public static class DateTimeExtensions
{
    /// <summary>
    /// Midnight of the latest startOfWeek day on or before dt. For a Wednesday with Monday as the
    /// start, that is the Monday two days before.
    /// </summary>
    public static DateTime StartOfWeek(this DateTime dt, DayOfWeek startOfWeek)
    {
        int diff = (7 + (dt.DayOfWeek - startOfWeek)) % 7;
        return dt.AddDays(-diff).Date;
    }
}
