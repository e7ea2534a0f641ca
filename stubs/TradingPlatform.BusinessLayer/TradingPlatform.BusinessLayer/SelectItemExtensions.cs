// Stand-in for the trading platform's API: the choice of a selector's list that holds a value.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public static partial class SelectItemExtensions
    {
        /// <summary>The first choice whose value equals <paramref name="value"/>, or null.</summary>
        public static SelectItem GetItemByValue(this IEnumerable<SelectItem> items, object value) =>
            items.FirstOrDefault(i => object.Equals(i.Value, value));
    }
}
