// Stand-in for the trading platform's API: the area's share of the best ask and bid sizes (NaN when not known).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class PowerTradesArea
    {
        public double AskBidRatioPercent { get; set; } = double.NaN;
    }
}
