// Stand-in for the trading platform's API: the chart command that zooms out (more bars shown).

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General
{
    public partial class ZoomOutChartCommand : IChartCommand
    {
        private readonly Chart chart;
        private const double ZoomFactor = 1.25;

        public ZoomOutChartCommand(Chart chart, bool keepRightAnchor, bool animate)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(ZoomOutChartCommand);

        public void Execute()
        {
            this.chart.Zoom(ZoomFactor);
        }
    }
}
