/*
 * Trade size kind: OnlyLast 0 or Cumulative 1.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Model
{
    public enum RecentLastTradeSizeType
    {
        OnlyLast,
        Cumulative
    }
}
