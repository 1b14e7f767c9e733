/*
 * Time helpers: epoch-style counters read from the local clock, unit converters that express
 * counts in seconds, elapsed checks that compare a stored timestamp with those counters, and a
 * countdown split into hours, minutes and seconds.
 */
using System;

namespace Telretor
{
    public static class Times
    {
        #region Constants
        public const float targetTimeScale = 1f;
        /// <summary>
        /// One sixtieth of a second as a float.
        /// </summary>
        public const float targetFixedDeltaTime = 0.016666668f;
        #endregion Constants

        #region Getters

        /// <summary>
        /// Subtracts midnight 1970-01-01 from DateTime.Now, which is local time, so these counters
        /// differ from UTC-based Unix time by the device's offset; each cast truncates toward zero.
        /// </summary>
        public static long NowMilliseconds()
        {
            return (long)(DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds;
        }

        public static int NowSeconds()
        {
            return (int)(DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
        }

        public static int NowMinutes()
        {
            return (int)(DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0)).TotalMinutes;
        }

        public static int NowHours()
        {
            return (int)(DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0)).TotalHours;
        }

        public static int NowDays()
        {
            return (int)(DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0)).TotalDays;
        }
        #endregion Getters

        #region Constraints

        /// <summary>
        /// Milliseconds and Seconds return count unchanged, while Minutes, Hours and Days return
        /// seconds: Minutes(2) is 120 and Days(1) is 86400. Large counts can overflow int.
        /// </summary>
        public static int Milliseconds(int count = 1)
        {
            return 1 * count;
        }

        public static int Seconds(int count = 1)
        {
            return 1 * count;
        }

        public static int Minutes(int count = 1)
        {
            return 60 * count;
        }

        public static int Hours(int count = 1)
        {
            return 3600 * count;
        }

        public static int Days(int count = 1)
        {
            return 86400 * count;
        }
        #endregion Constraints

        #region Elapseds

        /// <summary>
        /// time must come from NowMilliseconds; the result is true once at least count milliseconds
        /// have passed.
        /// </summary>
        public static bool IsMillisecondsElapsedSince(long time, int count = 1)
        {
            return (NowMilliseconds() - time) >= Milliseconds(count);
        }

        /// <summary>
        /// These checks use NowSeconds, so time must be a NowSeconds value. For example,
        /// IsMinutesElapsedSince(t, 5) becomes true once NowSeconds() - t reaches 300.
        /// </summary>
        public static bool IsSecondsElapsedSince(long time, int count = 1)
        {
            return (NowSeconds() - time) >= Seconds(count);
        }

        public static bool IsMinutesElapsedSince(long time, int count = 1)
        {
            return (NowSeconds() - time) >= Minutes(count);
        }

        public static bool IsDaysElapsedSince(long time, int count = 1)
        {
            return (NowSeconds() - time) >= Days(count);
        }
        #endregion Elapseds

        #region TimeLefts

        /// <summary>
        /// time is a target NowSeconds value. Example with 3725 s remaining: HoursLeft is 1,
        /// MinutesLeft is (3725 - 3600) / 60 = 2, and SecondsLeft is 3725 - 120 - 3600 = 5. Integer
        /// division truncates toward zero.
        /// </summary>
        public static int SecondsLeft(long time)
        {
            return (int)(time - NowSeconds() - Minutes(MinutesLeft(time)) - Hours(HoursLeft(time)));
        }

        public static int MinutesLeft(long time)
        {
            return (int)(time - NowSeconds() - Hours(HoursLeft(time))) / 60;
        }

        public static int HoursLeft(long time)
        {
            return (int)(time - NowSeconds()) / 60 / 60;
        }
        #endregion TimeLefts

        #region Decorate

        /// <summary>
        /// Pads values below 10 with one leading zero, so 7 becomes "07"; values of 10 and above
        /// are returned as plain text.
        /// </summary>
        public static string Decorate(int value)
        {
            if (value < 10)
                return string.Format("0{0}", value);
            else
                return value.ToString();
        }
        #endregion Decorate
    }
}
