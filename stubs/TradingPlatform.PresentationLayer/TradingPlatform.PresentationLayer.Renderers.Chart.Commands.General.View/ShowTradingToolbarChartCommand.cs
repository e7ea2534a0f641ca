// Stand-in for the trading platform's API: the chart command that asks its panel to show or hide the order entry beside it.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowTradingToolbarChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public ShowTradingToolbarChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(ShowTradingToolbarChartCommand);

        public bool IsActive => this.chart.GetStatus(Chart.StatusOf.TradingToolbar);

        public void Execute()
        {
            this.chart.CallShowTradingToolbarRequested();
        }
    }
}
