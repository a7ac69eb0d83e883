/*
 * Adds a List-style ForEach to any sequence, running the action on each item in enumeration order.
 */
using System;
using System.Collections.Generic;

namespace NB_Support
{
    public static class IEnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }
    }
}
