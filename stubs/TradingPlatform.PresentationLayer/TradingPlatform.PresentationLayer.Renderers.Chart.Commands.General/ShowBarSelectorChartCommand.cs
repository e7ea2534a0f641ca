// Stand-in for the trading platform's API: the chart command that shows or hides the chart's bar selector.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General
{
    public partial class ShowBarSelectorChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;
        private readonly bool show;

        public ShowBarSelectorChartCommand(Chart chart, bool show)
        {
            this.chart = chart;
            this.show = show;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(ShowBarSelectorChartCommand);

        public bool IsActive => this.chart.barSelectorRenderer.Visible;

        public void Execute()
        {
            this.chart.barSelectorRenderer.Visible = this.show;
        }
    }
}
