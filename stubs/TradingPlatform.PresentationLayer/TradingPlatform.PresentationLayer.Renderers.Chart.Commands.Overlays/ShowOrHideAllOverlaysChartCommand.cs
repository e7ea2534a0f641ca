// Stand-in for the trading platform's API: the chart command that shows or hides the chart's overlays.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Overlays
{
    public partial class ShowOrHideAllOverlaysChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public ShowOrHideAllOverlaysChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(ShowOrHideAllOverlaysChartCommand);

        public bool IsActive => this.chart.Overlays.Exists(o => o.Visible);

        public void Execute()
        {
            var visible = !this.IsActive;
            this.chart.Overlays.ForEach(o => o.Visible = visible);
        }
    }
}
