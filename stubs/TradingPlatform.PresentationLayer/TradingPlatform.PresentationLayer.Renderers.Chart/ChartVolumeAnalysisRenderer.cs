// Stand-in for the trading platform's API: one of the chart's volume-analysis renderers (clusters, side profiles, time
// statistics, time histogram).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartVolumeAnalysisRenderer : ChartBaseRenderer
    {
    }
}
