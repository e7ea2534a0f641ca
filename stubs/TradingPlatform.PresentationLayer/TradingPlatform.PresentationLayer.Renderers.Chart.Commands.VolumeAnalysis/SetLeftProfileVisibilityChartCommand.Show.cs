// Stand-in for the trading platform's API: the command that shows or hides the chart's left profile as asked.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public partial class SetLeftProfileVisibilityChartCommand
    {
        private readonly bool? show;

        public SetLeftProfileVisibilityChartCommand(Chart chart, bool show)
            : this(chart)
        {
            this.show = show;
        }
    }
}
