// Stand-in for the trading platform's API: a time span for people, in words ("1 d 2 h 3 min 4 s").
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.Utils.Extensions
{
    public static partial class TimeSpanExtensions
    {
        public static string ToReadableLong(this TimeSpan span)
        {
            span = span.Duration();
            var parts = new List<string>();
            if (span.Days > 0)
                parts.Add(span.Days + " d");
            if (span.Hours > 0)
                parts.Add(span.Hours + " h");
            if (span.Minutes > 0)
                parts.Add(span.Minutes + " min");
            parts.Add(span.Seconds + " s");
            return string.Join(" ", parts);
        }
    }
}
