// Stand-in for the trading platform's API: a symbol's book, kept from the vendor's snapshots and level updates.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class DepthOfMarket
    {
        private readonly object sync = new object();
        private readonly Dictionary<string, Level2Quote> bids = new Dictionary<string, Level2Quote>();
        private readonly Dictionary<string, Level2Quote> asks = new Dictionary<string, Level2Quote>();

        internal void Apply(DOMQuote snapshot)
        {
            lock (this.sync)
            {
                this.bids.Clear();
                this.asks.Clear();
                foreach (var level in snapshot.Bids.Concat(snapshot.Asks))
                    this.Apply(level);
            }
        }

        internal void Apply(Level2Quote level)
        {
            lock (this.sync)
            {
                var side = level.PriceType == QuotePriceType.Bid ? this.bids : this.asks;
                string key = level.Id ?? level.Price.ToString(System.Globalization.CultureInfo.InvariantCulture);
                if (level.Closed)
                    side.Remove(key);
                else
                    side[key] = level;
            }
        }

        public DepthOfMarketAggregatedCollections GetDepthOfMarketAggregatedCollections()
        {
            lock (this.sync)
            {
                return new DepthOfMarketAggregatedCollections
                {
                    Bids = Aggregate(this.bids.Values).OrderByDescending(i => i.Price).ToArray(),
                    Asks = Aggregate(this.asks.Values).OrderBy(i => i.Price).ToArray()
                };
            }
        }

        private static IEnumerable<Level2Item> Aggregate(IEnumerable<Level2Quote> levels) =>
            levels.GroupBy(l => l.Price).Select(g => new Level2Item { Price = g.Key, Size = g.Sum(l => l.Size), Quotes = g.Count() });
    }
}
