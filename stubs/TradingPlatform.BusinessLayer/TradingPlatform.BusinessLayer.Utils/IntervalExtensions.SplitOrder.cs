// Stand-in for the trading platform's API: splits a time interval into chunks of at most one step, oldest chunk first
// or, reversed, newest first.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer.Utils
{
    public static partial class IntervalExtensions
    {
        public static IEnumerable<Interval<DateTime>> Split(this Interval<DateTime> interval, TimeSpan step, bool reverse) =>
            reverse ? interval.Split(step).Reverse() : interval.Split(step);
    }
}
