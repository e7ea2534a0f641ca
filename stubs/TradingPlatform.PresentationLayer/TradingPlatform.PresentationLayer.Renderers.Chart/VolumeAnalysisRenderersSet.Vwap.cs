// Stand-in for the trading platform's API: the chart's five VWAP lines are 042's renderers (hourly VWAP, their settings'
// default), each shown by its command.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class VolumeAnalysisRenderersSet
    {
        private ChartVwapRenderer CreateVwapRenderer(int number) =>
            new ChartVwapRenderer(BusinessLayer.BasePeriod.Hour, 1, this.chart, new Commands.VolumeAnalysis.SetVwapVisibilityChartCommand(this.chart, number));
    }
}
