// Stand-in for the trading platform's API: the parts of a time interval that a set of stored intervals doesn't cover.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer.Utils
{
    public static partial class IntervalExtensions
    {
        public static List<Interval<DateTime>> Missing(this Interval<DateTime> interval, IEnumerable<Interval<DateTime>> covered)
        {
            var missing = new List<Interval<DateTime>>();
            var from = interval.From;
            foreach (var part in covered.Where(c => c.To > interval.From && c.From < interval.To).OrderBy(c => c.From))
            {
                if (part.From > from)
                    missing.Add(new Interval<DateTime>(from, part.From));
                if (part.To > from)
                    from = part.To;
            }
            if (from < interval.To)
                missing.Add(new Interval<DateTime>(from, interval.To));
            return missing;
        }
    }
}
