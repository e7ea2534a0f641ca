// Stand-in for the trading platform's API: a plug-in beside a chart that shows the chart's power trades and market depth
// with the chart's settings and value formats.
using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IChartRendererByPluginChartEnvironment
    {
        IPowerTradesRendererPresetSettingsSet PowerTradesSettings { get; set; }

        IMarketDepthPanelSettingsSet MarketDepthSettings { get; set; }

        IFormattedValueProvider FormattedValueProvider { get; set; }
    }
}
