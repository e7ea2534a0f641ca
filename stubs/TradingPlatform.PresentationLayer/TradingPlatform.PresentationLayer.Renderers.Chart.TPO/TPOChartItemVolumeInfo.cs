// Stand-in for the trading platform's API: the volume analysis totals of a TPO profile's bars.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public class TPOChartItemVolumeInfo
    {
        public double TotalVolume { get; set; }

        public double TotalDelta { get; set; }

        public int TotalTrades { get; set; }
    }
}
