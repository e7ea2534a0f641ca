// Stand-in for the trading platform's API: small checks on prices and quantities.
using System;
namespace TradingPlatform.BusinessLayer
{
    public static partial class DoubleExtensions
    {
        public static bool IsNanOrDefault(this double value) => double.IsNaN(value) || value == default;
    }
}
