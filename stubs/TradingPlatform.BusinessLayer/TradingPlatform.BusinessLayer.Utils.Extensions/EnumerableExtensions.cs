// Stand-in for the trading platform's API: whether a list holds an item that matches (false for none or no list).
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer.Utils.Extensions
{
    public static partial class EnumerableExtensions
    {
        public static bool IsAny<T>(this IEnumerable<T> items, Func<T, bool> predicate) => items != null && items.Any(predicate);
    }
}
