// Stand-in for the trading platform's API: the chart's symbol and value formatting, handed to what draws on it.
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartRendererDrawingAdvancedParams
    {
        public Symbol Symbol { get; set; }

        public IFormattedValueProvider formattedValueProvider { get; set; }
    }
}
