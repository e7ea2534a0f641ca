/*
 * Where auto-centering aims: Center 0, Bid 1 or Ask 2.
 */
namespace TradingPlatform.PresentationLayer.Renderers.LadderView
{
    public enum ScalperAutoCenterType
    {
        Center,

        Bid,

        Ask,
    }
}
