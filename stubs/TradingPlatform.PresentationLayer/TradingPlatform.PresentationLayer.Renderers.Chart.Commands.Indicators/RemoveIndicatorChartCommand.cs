// Stand-in for the trading platform's API: the chart command that removes one of the chart's indicators.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Indicators
{
    public partial class RemoveIndicatorChartCommand : IChartCommand
    {
        private readonly Chart chart;
        private readonly ChartIndicatorRenderer indicator;

        public RemoveIndicatorChartCommand(Chart chart, ChartIndicatorRenderer indicator)
        {
            this.chart = chart;
            this.indicator = indicator;
        }

        public bool Visible => true;

        public bool Enabled => true;

        public string VisualName => nameof(RemoveIndicatorChartCommand);

        public void Execute()
        {
            this.chart.RemoveIndicator(this.indicator);
        }
    }
}
