using System;
using System.Collections.Generic;
namespace Pritelio.Atlanta.Extensions
{
    /// <summary>
    /// ForEach for any sequence, not only List, calling the action once per item in order.
    /// </summary>
    static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }
    }
}
