// Stand-in for the trading platform's API: the chart command that asks its panel to show or hide the time & sales beside it.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowTimeAndSalesChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public ShowTimeAndSalesChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(ShowTimeAndSalesChartCommand);

        public bool IsActive => this.chart.GetShowTimeSalesStatus();

        public void Execute()
        {
            this.chart.CallShowTimeSalesRequested();
        }
    }
}
