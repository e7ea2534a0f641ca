// Stand-in for the trading platform's API: whether the mouse is over the chart's info window.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartInfoWindowRenderer
    {
        public bool IsMouseIn { get; set; }
    }
}
