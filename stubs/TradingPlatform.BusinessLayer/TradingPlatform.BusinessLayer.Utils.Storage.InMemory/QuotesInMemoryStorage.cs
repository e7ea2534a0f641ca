// Stand-in for the trading platform's API: the quotes of a symbol received over a recent period (older ones are dropped).
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer.Utils.Storage.InMemory
{
    public partial class QuotesInMemoryStorage<T> where T : Last
    {
        private readonly object sync = new object();
        private readonly List<T> quotes = new List<T>();
        private readonly TimeSpan period;

        public QuotesInMemoryStorage(TimeSpan period) => this.period = period;

        public void Put(T quote)
        {
            lock (this.sync)
            {
                this.quotes.Add(quote);
                this.quotes.RemoveAll(q => q.Time < quote.Time - this.period);
            }
        }

        // The quotes inside the interval, and the part of it before the stored quotes, which the storage doesn't
        // cover (the default interval when it covers all of it); false when it covers none.
        public bool TryGet(Interval<DateTime> requested, out T[] result, out Interval<DateTime> uncovered)
        {
            lock (this.sync)
            {
                result = this.quotes.Where(q => q.Time >= requested.From && q.Time < requested.To).OrderBy(q => q.Time).ToArray();
                uncovered = default;
                if (this.quotes.Count == 0 || requested.To <= this.quotes[0].Time)
                    return false;
                if (requested.From < this.quotes[0].Time)
                    uncovered = new Interval<DateTime>(requested.From, this.quotes[0].Time);
                return true;
            }
        }
    }
}
