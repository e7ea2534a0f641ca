// Stand-in for the trading platform's API: where the chart's info window shows its values (kept as set).
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartInfoWindowRenderer
    {
        public DisplayVariants DisplayVariants { get; set; } = DisplayVariants.Side;

        public InfoWindowDockingType Docked { get; set; }
    }
}
