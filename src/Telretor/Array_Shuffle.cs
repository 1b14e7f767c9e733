/*
 * Shuffles an array in place with a backward pass that swaps each slot with a partner index drawn
 * by Math.Random.
 */
using System;

namespace Telretor
{
    public static class Array_Shuffle
    {
        public static void Shuffle<T>(this T[] array)
        {
            var count = array.Length;
            while (count > 1)
            {
                // The decrement runs first, so the upper bound is the slot being filled; arrays of
                // length 0 or 1 skip the loop.
                var index = Math.Random(0, --count);
                T value = array[count];
                array[count] = array[index];
                array[index] = value;
            }
        }
    }
}
