/*
 * A row kind: Bid 0, Ask 1 or Spread 2.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Model
{
    public enum ScalperDataItemType
    {
        Bid,
        Ask,
        Spread
    }
}
