// Stand-in for the trading platform's API: adding several items to any list.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.Utils
{
    public static partial class ListExtensions
    {
        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (var item in items)
                list.Add(item);
        }
    }
}
