/*
 * Shuffles a list in place with a backward swap pass, drawing each partner index from Math.Random
 * between 0 and the current slot. Lists with fewer than two items stay unchanged.
 */
using System;
using System.Collections.Generic;

namespace Telretor
{
    public static class List_Shuffle
    {
        public static void Shuffle<T>(this List<T> list)
        {
            var count = list.Count;
            while (count > 1)
            {
                var index = Math.Random(0, --count);
                T value = list[count];
                list[count] = list[index];
                list[index] = value;
            }
        }
    }
}
