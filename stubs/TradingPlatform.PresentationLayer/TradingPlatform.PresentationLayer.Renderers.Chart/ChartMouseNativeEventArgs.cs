// Stand-in for the trading platform's API: a mouse event over a chart.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartMouseNativeEventArgs
    {
    }
}
