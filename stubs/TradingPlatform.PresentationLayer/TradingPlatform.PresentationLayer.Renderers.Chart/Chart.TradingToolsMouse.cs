// Stand-in for the trading platform's API: whether the mouse is over the chart.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public bool MouseIn { get; set; }
    }
}
