// Stand-in for the trading platform's API: the chart's time histogram (a volume histogram along the time axis), with the
// settings of its histogram (the volume analysis field it shows).
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartTimeHistogramRenderer : ChartVolumeAnalysisRenderer
    {
        public VolumeProfileHistogramSettings HistogramSettings { get; } = new VolumeProfileHistogramSettings();
    }
}
