// Stand-in for the trading platform's API: the chart an indicator is drawn on and the window it is in (0 is the main
// window).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartIndicatorRenderer
    {
        public Chart Chart { get; set; }

        public int WindowsNumber { get; set; }
    }
}
