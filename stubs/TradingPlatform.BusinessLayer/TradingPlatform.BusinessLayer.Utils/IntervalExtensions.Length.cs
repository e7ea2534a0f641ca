// Stand-in for the trading platform's API: the length of a time interval.
using System;

namespace TradingPlatform.BusinessLayer.Utils
{
    public static partial class IntervalExtensions
    {
        public static TimeSpan GetLength(this Interval<DateTime> interval) => interval.To - interval.From;
    }
}
