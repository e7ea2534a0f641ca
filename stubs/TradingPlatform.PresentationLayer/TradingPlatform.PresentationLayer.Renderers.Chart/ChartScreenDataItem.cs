// Stand-in for the trading platform's API: a bar that a chart's series shows on screen: its index (from the oldest) and
// its open time in ticks.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartScreenDataItem
    {
        public int BarIndex { get; init; }

        public long Time { get; init; }
    }
}
