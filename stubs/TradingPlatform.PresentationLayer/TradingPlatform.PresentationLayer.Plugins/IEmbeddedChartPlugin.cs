// Stand-in for the trading platform's API: a plug-in embedded beside a chart, shown in the chart's time zone.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IEmbeddedChartPlugin
    {
        BusinessLayer.TimeZone TimeZone { get; set; }
    }
}
