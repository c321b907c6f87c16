using System;

/// <summary>
/// Countdowns to a deadline in local time (DateTime.Now): the time left as a short label, and
/// whether the deadline has passed.
/// </summary>
public static class DateTimeExtensions
{
    /// <summary>
    /// "2d 05h" when a day or more is left, else "05:07:09"; "00:00:00" once the deadline passed.
    /// </summary>
    public static string RemainingToCompactString(this DateTime deadline)
    {
        TimeSpan left = deadline - DateTime.Now;
        if (left < TimeSpan.Zero)
        {
            left = TimeSpan.Zero;
        }
        if (left.TotalDays >= 1)
        {
            return string.Format("{0}d {1:00}h", left.Days, left.Hours);
        }
        return string.Format("{0:00}:{1:00}:{2:00}", left.Hours, left.Minutes, left.Seconds);
    }

    public static bool IsTimedOut(this DateTime deadline)
    {
        return deadline <= DateTime.Now;
    }
}
