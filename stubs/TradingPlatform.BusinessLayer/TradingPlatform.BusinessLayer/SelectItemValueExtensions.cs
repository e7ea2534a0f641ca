// Stand-in for the trading platform's API: a select item's value compared with another value (values of one kind, e.g.
// enum values, compare by their order).
using System.Collections;

namespace TradingPlatform.BusinessLayer
{
    public static partial class SelectItemValueExtensions
    {
        public static int CompareTo(this object value, object other) => Comparer.Default.Compare(value, other);
    }
}
