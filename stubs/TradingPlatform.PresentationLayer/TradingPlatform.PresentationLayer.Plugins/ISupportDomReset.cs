// Stand-in for the trading platform's API: a depth-of-market panel whose collected trade sizes and liquidity changes
// the platform's reset command clears.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public interface ISupportDomReset
    {
        void ResetRecentBidAskCumulativeTradeSize();
        void ResetLiquidityChanges();
        void ResetLiquidityNumberOfChanges();
    }
}
