/*
 * Converts between DateTime values and whole-second timestamps, both measured from the 1970 epoch
 * converted to the local time zone.
 */
using System;

public class TimeTool
{
    /// <summary>
    /// 时间戳转换为时间
    /// </summary>
    /// <param name="timeStamp">10位数的秒值</param>
    /// <returns>本地时间</returns>
    public static DateTime TimestampToDateTime(string timeStamp)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros turns seconds into 100-ns ticks: "5" becomes 50000000 ticks, which
        // is 5 seconds; non-numeric input makes long.Parse throw.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dtStart.Add(toNow);
    }

    /// <summary>
    /// 时间转时间戳
    /// </summary>
    /// <param name="time"></param>
    /// <returns>10位数的秒值</returns>
    public static long DateTimeToTimestamp(DateTime time)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // The cast truncates fractional seconds toward zero.
        return (long)(time - dtStart).TotalSeconds;
    }
}
