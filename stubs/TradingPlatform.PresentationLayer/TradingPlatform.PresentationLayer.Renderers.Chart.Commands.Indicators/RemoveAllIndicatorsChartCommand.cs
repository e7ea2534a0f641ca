// Stand-in for the trading platform's API: the chart command that removes the chart's indicators.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Indicators
{
    public partial class RemoveAllIndicatorsChartCommand : IChartCommand
    {
        private readonly Chart chart;

        public RemoveAllIndicatorsChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(RemoveAllIndicatorsChartCommand);

        public void Execute()
        {
            this.chart.RemoveAllIndicators(true);
        }
    }
}
