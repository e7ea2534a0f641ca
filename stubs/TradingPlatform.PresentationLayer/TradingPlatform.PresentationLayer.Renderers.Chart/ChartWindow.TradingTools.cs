// Stand-in for the trading platform's API: a chart window as the tool renderers' filters name it.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartWindow : IChartWindow
    {
    }
}
