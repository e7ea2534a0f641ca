// Stand-in for the trading platform's API: a symbol's book taken by the caller's parameters (grouping step, depth,
// running sizes, imbalance of each row).
using System;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class DepthOfMarket
    {
        public DepthOfMarketAggregatedCollections GetDepthOfMarketAggregatedCollections(GetDepthOfMarketParameters parameters)
        {
            var p = parameters.GetLevel2ItemsParameters ?? new GetLevel2ItemsParameters();
            Level2Item[] bids, asks;
            lock (this.sync)
            {
                bids = Take(this.bids.Values.Select(l => (l.Price, l.Size)), p, true);
                asks = Take(this.asks.Values.Select(l => (l.Price, l.Size)), p, false);
            }
            if (parameters.CalculateImbalancePercent)
            {
                for (int i = 0; i < Math.Min(bids.Length, asks.Length); i++)
                {
                    double total = bids[i].Size + asks[i].Size;
                    bids[i].ImbalancePercent = total == 0 ? 0 : bids[i].Size * 100 / total;
                    asks[i].ImbalancePercent = total == 0 ? 0 : asks[i].Size * 100 / total;
                }
            }
            return new DepthOfMarketAggregatedCollections { Bids = bids, Asks = asks };
        }

        private static Level2Item[] Take(System.Collections.Generic.IEnumerable<(double Price, double Size)> levels, GetLevel2ItemsParameters p, bool bid)
        {
            double step = p.CustomTickSize;
            bool byStep = p.AggregateMethod == AggregateMethod.BySizeUsingTickSize && !double.IsNaN(step) && step > 0;
            var rows = levels
                .GroupBy(l => byStep ? (bid ? Math.Floor(l.Price / step) : Math.Ceiling(l.Price / step)) * step : l.Price)
                .Select(g => new Level2Item { Price = g.Key, Size = g.Sum(l => l.Size) });
            rows = bid ? rows.OrderByDescending(i => i.Price) : rows.OrderBy(i => i.Price);
            var items = (p.LevelsCount > 0 ? rows.Take(p.LevelsCount) : rows).ToArray();
            if (p.CalculateCumulative)
            {
                double sum = 0;
                foreach (var item in items)
                    item.Cumulative = sum += item.Size;
            }
            return items;
        }
    }
}
