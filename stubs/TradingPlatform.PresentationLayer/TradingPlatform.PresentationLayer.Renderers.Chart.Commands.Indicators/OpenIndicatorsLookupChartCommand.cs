// Stand-in for the trading platform's API: the chart command that asks its panel for the indicators lookup.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Indicators
{
    public partial class OpenIndicatorsLookupChartCommand : IChartCommand
    {
        private readonly Chart chart;

        public OpenIndicatorsLookupChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(OpenIndicatorsLookupChartCommand);

        public void Execute()
        {
            this.chart.CallIndicatorLookupRequested();
        }
    }
}
