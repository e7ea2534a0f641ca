// Stand-in for the trading platform's API: the chart's volume bars under the price bars.

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartVolumeBarsRenderer : ChartBaseRenderer
    {
        public bool AbbreviateVolumes { get; set; }
    }
}
