// Stand-in for the trading platform's API: a trade at a price with the size traded at that price up to it.
namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Model
{
    public sealed record RecentCumulativeLevel(double Size, double Cumulative);
}
