// Stand-in for the trading platform's API: the choice of a selector's list that holds a typed value.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public static partial class SelectItemExtensions
    {
        public static SelectItem GetItemByValue<T>(this IEnumerable<SelectItem> items, T value) => items.GetItemByValue((object)value);
    }
}
