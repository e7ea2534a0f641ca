// Stand-in for the trading platform's API: the chart's text helpers: a span of time written in its units ("1d 2h 5m 3s",
// the units that are not zero).
using System;
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public static class ChartUtils
    {
        public static string ToTimeSpanString(TimeSpan span, TimeSpanFormat format)
        {
            var parts = new List<string>();
            if (span.Days != 0)
                parts.Add(span.Days + "d");
            if (span.Hours != 0)
                parts.Add(span.Hours + "h");
            if (span.Minutes != 0)
                parts.Add(span.Minutes + "m");
            if (span.Seconds != 0 || parts.Count == 0)
                parts.Add(span.Seconds + "s");
            return string.Join(" ", parts);
        }
    }
}
