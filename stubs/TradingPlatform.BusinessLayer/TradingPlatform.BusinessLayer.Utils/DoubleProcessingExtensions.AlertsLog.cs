// Stand-in for the trading platform's API: a number's text with a given count of decimals.
using System.Globalization;

namespace TradingPlatform.BusinessLayer.Utils
{
    public static partial class DoubleProcessingExtensions
    {
        /// <summary>The value with <paramref name="digits"/> decimals; with group separators when asked.</summary>
        public static string Format(this double value, int digits, bool useGroupSeparator) =>
            value.ToString((useGroupSeparator ? "N" : "F") + digits, CultureInfo.CurrentCulture);
    }
}
