// Stand-in for the trading platform's API: a book aggregated by price, best level first.
namespace TradingPlatform.BusinessLayer
{
    public partial class DepthOfMarketAggregatedCollections
    {
        public Level2Item[] Bids { get; set; }
        public Level2Item[] Asks { get; set; }
    }
}
