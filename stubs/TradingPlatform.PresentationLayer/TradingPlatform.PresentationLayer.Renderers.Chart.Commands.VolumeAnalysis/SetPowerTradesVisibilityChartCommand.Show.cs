// Stand-in for the trading platform's API: the command that shows or hides the chart's power trades as asked.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public partial class SetPowerTradesVisibilityChartCommand
    {
        private readonly bool? show;

        public SetPowerTradesVisibilityChartCommand(Chart chart, bool show)
            : this(chart)
        {
            this.show = show;
        }
    }
}
