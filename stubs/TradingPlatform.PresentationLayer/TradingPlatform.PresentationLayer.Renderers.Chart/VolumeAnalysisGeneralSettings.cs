// Stand-in for the trading platform's API: the settings shared by the chart's volume-analysis renderers (the symbol they
// are for).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class VolumeAnalysisGeneralSettings
    {
        public Symbol CurrentSymbol { get; set; }
    }
}
