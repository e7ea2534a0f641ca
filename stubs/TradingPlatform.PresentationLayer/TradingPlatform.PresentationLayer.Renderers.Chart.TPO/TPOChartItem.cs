// Stand-in for the trading platform's API: one profile of the host's TPO (market profile) chart.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public partial class TPOChartItem
    {
    }
}
