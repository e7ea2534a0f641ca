// Stand-in for the trading platform's API: a connection's store of history intervals (in memory), which tells a reader what part of a request it does not hold.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer.History.Storage
{
    public partial class HistoryStorage
    {
        private readonly Dictionary<string, (List<Interval<DateTime>> Covered, SortedDictionary<long, IHistoryItem> Items)> store = new();

        /// <summary>
        /// Stores the interval's items; with replace, items already stored inside the interval are dropped first.
        /// </summary>
        public void Save(HistoryInterval interval, bool replace)
        {
            lock (this.store)
            {
                var key = interval.Description.Key;
                if (!this.store.TryGetValue(key, out var entry))
                    this.store[key] = entry = (new List<Interval<DateTime>>(), new SortedDictionary<long, IHistoryItem>());
                long from = interval.Interval.From.Ticks, to = interval.Interval.To.Ticks;
                if (replace)
                    foreach (var ticks in entry.Items.Keys.Where(t => t >= from && t <= to).ToList())
                        entry.Items.Remove(ticks);
                foreach (var item in interval.History)
                    entry.Items[item.TicksLeft] = item;
                entry.Covered.Add(interval.Interval);
            }
        }

        /// <summary>
        /// The stored items of the request's range, and the parts of the range that nothing stored covers.
        /// </summary>
        public IList<HistoryInterval> Load(HistoryRequestParameters request, out List<HistoryRequestParameters> missingRequests)
        {
            var description = new HistoryDescription(request.SymbolId, request.Aggregation);
            missingRequests = new List<HistoryRequestParameters>();
            lock (this.store)
            {
                if (!this.store.TryGetValue(description.Key, out var entry))
                {
                    missingRequests.Add(request.Copy);
                    return new List<HistoryInterval>();
                }

                var from = request.FromTime;
                foreach (var covered in entry.Covered.Where(c => c.To > request.FromTime && c.From < request.ToTime).OrderBy(c => c.From))
                {
                    if (covered.From > from)
                        missingRequests.Add(new HistoryRequestParameters(request) { FromTime = from, ToTime = covered.From });
                    if (covered.To > from)
                        from = covered.To;
                }
                if (from < request.ToTime)
                    missingRequests.Add(new HistoryRequestParameters(request) { FromTime = from, ToTime = request.ToTime });

                long fromTicks = request.FromTime.Ticks, toTicks = request.ToTime.Ticks;
                return new List<HistoryInterval>
                {
                    new HistoryInterval
                    {
                        Description = description,
                        History = entry.Items.Where(p => p.Key >= fromTicks && p.Key <= toTicks).Select(p => p.Value).ToList(),
                        Interval = new Interval<DateTime>(request.FromTime, request.ToTime),
                    },
                };
            }
        }
    }
}
