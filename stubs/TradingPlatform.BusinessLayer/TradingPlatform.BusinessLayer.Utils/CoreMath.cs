// Stand-in for the trading platform's API: rounding of prices and quantities.
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Utils
{
    public static partial class CoreMath
    {
        /// <summary>The value rounded to the nearest multiple of the increment.</summary>
        public static double RoundToIncrement(double value, double increment) =>
            increment > 0 ? Math.Round(Math.Round(value / increment) * increment, 10) : value;
    }
}
