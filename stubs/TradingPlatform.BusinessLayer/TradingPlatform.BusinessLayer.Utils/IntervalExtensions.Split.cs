// Stand-in for the trading platform's API: splits a time interval into consecutive chunks of at most one step.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.Utils
{
    public static partial class IntervalExtensions
    {
        public static IEnumerable<Interval<DateTime>> Split(this Interval<DateTime> interval, TimeSpan step)
        {
            if (step <= TimeSpan.Zero)
            {
                yield return interval;
                yield break;
            }
            for (var from = interval.From; from < interval.To; from += step)
                yield return new Interval<DateTime>(from, from + step < interval.To ? from + step : interval.To);
        }
    }
}
