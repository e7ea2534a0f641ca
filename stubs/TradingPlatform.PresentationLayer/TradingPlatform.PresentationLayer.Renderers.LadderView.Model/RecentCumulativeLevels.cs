// Stand-in for the trading platform's API: the trades seen at one price, in their order, each with the size traded there
// so far.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Model
{
    public class RecentCumulativeLevels
    {
        private readonly List<RecentCumulativeLevel> trades = new List<RecentCumulativeLevel>();

        public RecentCumulativeLevel Last => this.trades[this.trades.Count - 1];

        public void Add(double size) =>
            this.trades.Add(new RecentCumulativeLevel(size, (this.trades.Count > 0 ? this.Last.Cumulative : 0) + size));
    }
}
