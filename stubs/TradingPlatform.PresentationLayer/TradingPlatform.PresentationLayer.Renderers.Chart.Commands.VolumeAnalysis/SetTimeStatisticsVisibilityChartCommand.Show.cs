// Stand-in for the trading platform's API: the command that shows or hides the chart's time statistics as asked.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public partial class SetTimeStatisticsVisibilityChartCommand
    {
        private readonly bool? show;

        public SetTimeStatisticsVisibilityChartCommand(Chart chart, bool show)
            : this(chart)
        {
            this.show = show;
        }
    }
}
