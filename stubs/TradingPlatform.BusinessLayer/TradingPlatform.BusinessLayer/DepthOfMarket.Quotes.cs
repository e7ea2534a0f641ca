// Stand-in for the trading platform's API: one side of a symbol's book quote by quote (each order of a market-by-order
// book), in the order they came.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class DepthOfMarket
    {
        public Level2Quote[] GetQuotes(QuotePriceType side)
        {
            lock (this.sync)
                return (side == QuotePriceType.Bid ? this.bids : this.asks).Values.ToArray();
        }
    }
}
