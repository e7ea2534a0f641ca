using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace Program.Tests
{
    /// <summary>The one-minute bars that the tests' connections serve for a history request: one a minute from the
    /// request's first whole minute, each with the open, high, low, close and volume that the caller gives for its start,
    /// and by its open time alone (as the 103 connection gives its bars).</summary>
    internal static class MinuteBars
    {
        internal static IList<IHistoryItem> Over(HistoryRequestParameters request, Func<DateTime, (double Open, double High, double Low, double Close, double Volume)> bar)
        {
            var items = new List<IHistoryItem>();
            for (var t = new DateTime(request.FromTime.Ticks / TimeSpan.TicksPerMinute * TimeSpan.TicksPerMinute, DateTimeKind.Utc); t < request.ToTime; t = t.AddMinutes(1))
            {
                var (open, high, low, close, volume) = bar(t);
                items.Add(new HistoryItemBar { TicksLeft = t.Ticks, Open = open, High = high, Low = low, Close = close, Volume = volume, Ticks = 1 });
            }
            return items;
        }
    }
}
