// Stand-in for the trading platform's API: the chart being drawn and its main price renderer, as handed to its renderers.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartRendererDrawingAdvancedParams
    {
        public Chart EvnorixChart { get; set; }

        public ChartMainPriceRenderer MainPriceRenderer { get; set; }
    }
}
