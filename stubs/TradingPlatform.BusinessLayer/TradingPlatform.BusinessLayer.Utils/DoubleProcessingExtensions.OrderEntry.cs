// Stand-in for the trading platform's API: a number's text with a given count of decimals, without group separators.
namespace TradingPlatform.BusinessLayer.Utils
{
    public static partial class DoubleProcessingExtensions
    {
        public static string Format(this double value, int digits) => value.Format(digits, false);
    }
}
