// Stand-in for the trading platform's API: whether any item of a list matches.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.Utils
{
    public static partial class ListExtensions
    {
        public static bool Exists<T>(this IList<T> list, Predicate<T> match)
        {
            foreach (var item in list)
                if (match(item))
                    return true;
            return false;
        }
    }
}
