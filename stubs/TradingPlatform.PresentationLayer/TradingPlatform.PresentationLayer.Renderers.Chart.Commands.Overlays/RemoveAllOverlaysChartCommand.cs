// Stand-in for the trading platform's API: the chart command that removes the chart's overlays.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Overlays
{
    public partial class RemoveAllOverlaysChartCommand : IChartCommand
    {
        private readonly Chart chart;

        public RemoveAllOverlaysChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(RemoveAllOverlaysChartCommand);

        public void Execute()
        {
            this.chart.RemoveAllOverlays();
        }
    }
}
