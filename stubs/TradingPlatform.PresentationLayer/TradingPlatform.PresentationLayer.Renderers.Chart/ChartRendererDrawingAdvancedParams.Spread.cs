// Stand-in for the trading platform's API: the symbol of the chart being drawn, as handed to its renderers.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartRendererDrawingAdvancedParams
    {
        public Symbol Symbol { get; set; }
    }
}
