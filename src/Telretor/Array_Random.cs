/*
 * Returns one array element at an index chosen by Math.Random between 0 and Length - 1.
 */
using System;

namespace Telretor
{
    public static class Array_Random
    {
        public static T Random<T>(this T[] array)
        {
            var index = Math.Random(0, array.Length - 1);

            return array[index];
        }
    }
}
