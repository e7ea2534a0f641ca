// Stand-in for the trading platform's API: the times (ticks) of the oldest and newest bars that the chart shows.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeries
    {
        public double LeftRelativeBorder { get; set; }

        public double RightRelativeBorder { get; set; }
    }
}
