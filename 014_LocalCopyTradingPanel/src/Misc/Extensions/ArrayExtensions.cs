/*
 * Two helpers for double arrays: one returns a writable reference to the largest element, and the
 * other renders quantities using a symbol's formatting.
 */
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.Misc.Extensions
{
    public static class ArrayExtensions
    {
        public static ref double GetMax(this double[] values)
        {
            // Because the search starts at 0, an array with no positive value yields a reference
            // to element 0 and an empty array throws; ties keep the first index, so {1, 3, 3}
            // gives index 1.
            double maxValue = 0;
            int maxIndex = 0;

            for (var index = 0; index < values.Length; index++)
            {
                if (values[index] <= maxValue)
                {
                    continue;
                }

                maxValue = values[index];
                maxIndex = index;
            }

            return ref values[maxIndex];
        }

        public static string FormatQuantities(this double[] quantities, Symbol symbol)
        {
            string[] formattedQuantities = quantities.Select(quantity => symbol.FormatQuantity(quantity)).ToArray();
            return string.Join(',', formattedQuantities);
        }
    }
}
