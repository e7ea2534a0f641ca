// Stand-in for the trading platform's API: the time histogram's visibility command with an explicit state (none: it
// toggles).
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public partial class SetTimeHistogramVisibilityChartCommand
    {
        private readonly bool? show;

        public SetTimeHistogramVisibilityChartCommand(Chart chart, bool? show)
            : this(chart)
        {
            this.show = show;
        }
    }
}
