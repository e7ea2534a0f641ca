// Stand-in for the trading platform's API: operations on sets of intervals.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer.Utils
{
    public static partial class IntervalExtensions
    {
        /// <summary>Sorts the intervals and merges those that overlap or touch: [10,20] and [15,30] give [10,30].</summary>
        public static List<Interval<T>> Optimize<T>(this IEnumerable<Interval<T>> intervals)
            where T : IComparable<T>
        {
            var result = new List<Interval<T>>();
            foreach (var interval in intervals.OrderBy(i => i.From))
            {
                if (result.Count > 0 && interval.From.CompareTo(result[^1].To) <= 0)
                {
                    var last = result[^1];
                    if (interval.To.CompareTo(last.To) > 0)
                        result[^1] = new Interval<T>(last.From, interval.To);
                }
                else
                {
                    result.Add(interval);
                }
            }
            return result;
        }
    }
}
