namespace Telretor
{
    /// <summary>
    /// Number helpers of the engine. Inside namespace Telretor this class is what Math names, not
    /// System.Math.
    /// </summary>
    public static class Math
    {
        #region Random

        /// <summary>
        /// Both bounds included: Random(0, Length - 1) picks any index of an array.
        /// </summary>
        public static int Random(int min, int max)
        {
            return UnityEngine.Random.Range(min, max + 1);
        }

        public static float Random(float min, float max)
        {
            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>
        /// True with the given chance in percent.
        /// </summary>
        public static bool Probably(float percent)
        {
            return UnityEngine.Random.value * 100f < percent;
        }

        /// <summary>
        /// 1 with the given chance in percent, otherwise -1: a random side or direction.
        /// </summary>
        public static int Chance(float percent)
        {
            return Probably(percent) ? 1 : -1;
        }

        #endregion

        #region Values

        /// <summary>
        /// The value held between min and max.
        /// </summary>
        public static float Range(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        public static float Abs(float value)
        {
            return value < 0f ? -value : value;
        }

        public static double Lerp(double from, double to, double factor)
        {
            return from + (to - from) * factor;
        }

        /// <summary>
        /// The same angle in degrees within -180..180.
        /// </summary>
        public static float WrapAngle(float angle)
        {
            angle %= 360f;
            return angle > 180f ? angle - 360f : angle <= -180f ? angle + 360f : angle;
        }

        #endregion

        #region Text

        /// <summary>
        /// The English ordinal ending of a place: 1 "st", 2 "nd", 3 "rd", 11 to 13 and the rest "th".
        /// </summary>
        public static string Position(int place)
        {
            int tens = place % 100 / 10, ones = place % 10;
            if (tens == 1 || ones == 0 || ones > 3) return "th";
            return ones == 1 ? "st" : ones == 2 ? "nd" : "rd";
        }

        #endregion
    }
}
