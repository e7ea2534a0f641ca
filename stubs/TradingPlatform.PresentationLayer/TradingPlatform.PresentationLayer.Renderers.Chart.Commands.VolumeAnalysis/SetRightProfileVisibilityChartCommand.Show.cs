// Stand-in for the trading platform's API: the command that shows or hides the chart's right profile as asked.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public partial class SetRightProfileVisibilityChartCommand
    {
        private readonly bool? show;

        public SetRightProfileVisibilityChartCommand(Chart chart, bool show)
            : this(chart)
        {
            this.show = show;
        }
    }
}
