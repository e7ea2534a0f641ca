// Stand-in for the trading platform's API: the chart command that asks for the screen that adds an overlay symbol.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Overlays
{
    public partial class OpenOverlayScreenChartCommand : IChartCommand
    {
        private readonly Chart chart;

        public OpenOverlayScreenChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(OpenOverlayScreenChartCommand);

        public void Execute()
        {
            this.chart.CallOverlayScreenRequested();
        }
    }
}
