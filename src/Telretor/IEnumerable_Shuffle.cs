/*
 * Shuffles any sequence lazily by sorting on a random key per item; each enumeration of the result
 * draws new keys and gives a new order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telretor
{
    public static class IEnumerable_Shuffle
    {
        private static readonly Random random = new Random();

        public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source)
        {
            return source.OrderBy(item => random.Next());
        }
    }
}
