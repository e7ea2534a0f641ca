// Stand-in for the trading platform's API: one histogram to draw: its volume analysis and its settings.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils
{
    public partial class VolumeProfileHistogramParameters
    {
        public VolumeAnalysisData VolumeAnalysisData { get; set; }

        public VolumeProfileHistogramSettings Settings { get; set; }
    }
}
