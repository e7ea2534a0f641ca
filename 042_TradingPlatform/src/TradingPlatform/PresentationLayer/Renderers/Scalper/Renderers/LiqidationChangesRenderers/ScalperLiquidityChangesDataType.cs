/*
 * Which side is shown: BidAsk 0 for both, Bid 1 or Ask 2.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Renderers.LiqidationChangesRenderers
{
    public enum ScalperLiquidityChangesDataType
    {
        BidAsk,
        Bid,
        Ask
    }
}
