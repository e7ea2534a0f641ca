// Stand-in for the trading platform's API: a symbol's book turns back into an order book message (its levels, at the time of the latest one).
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class DepthOfMarket : IMessageBuilder<DOMQuote>
    {
        public DOMQuote BuildMessage()
        {
            lock (this.sync)
            {
                var levels = this.bids.Values.Concat(this.asks.Values).ToList();
                var dom = new DOMQuote(levels.FirstOrDefault()?.SymbolId, levels.Count == 0 ? default : levels.Max(l => l.Time));
                dom.Bids.AddRange(this.bids.Values.OrderByDescending(l => l.Price));
                dom.Asks.AddRange(this.asks.Values.OrderBy(l => l.Price));
                return dom;
            }
        }
    }
}
