/*
 * Picks the list element at an index chosen by Math.Random between 0 and Count - 1.
 */
using System;
using System.Collections.Generic;

namespace Telretor
{
    public static class List_Random
    {
        public static T Random<T>(this List<T> list)
        {
            var index = Math.Random(0, list.Count - 1);

            return list[index];
        }
    }
}
