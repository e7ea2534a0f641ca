// Stand-in for the trading platform's API: the command that shows or hides the chart's clusters as asked (null: toggles).
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public partial class SetClusterVisibilityChartCommand
    {
        private readonly bool? show;

        public SetClusterVisibilityChartCommand(Chart chart, bool? show)
            : this(chart)
        {
            this.show = show;
        }
    }
}
