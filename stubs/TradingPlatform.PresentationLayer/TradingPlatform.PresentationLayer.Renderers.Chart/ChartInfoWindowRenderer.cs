// Stand-in for the trading platform's API: the chart's info window (the values of the bar under the cursor).

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartInfoWindowRenderer : ChartBaseRenderer
    {
        public bool AbbreviateVolume { get; set; }
    }
}
