// Stand-in for the trading platform's API: whether a number lies within an interval of numbers (its ends in either order,
// both included).
using System;

namespace TradingPlatform.BusinessLayer.Utils
{
    public static partial class IntervalExtensions
    {
        public static bool Contains(this Interval<double> interval, double value) =>
            value >= Math.Min(interval.From, interval.To) && value <= Math.Max(interval.From, interval.To);
    }
}
