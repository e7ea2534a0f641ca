// Stand-in for the trading platform's API: the chart command that asks the chart's panel for the settings of one of its indicators.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Indicators
{
    public partial class ShowIndicatorSettingsChartCommand : IChartCommand
    {
        private readonly ChartIndicatorRenderer indicator;

        public ShowIndicatorSettingsChartCommand(ChartIndicatorRenderer indicator)
        {
            this.indicator = indicator;
        }

        public bool Visible => true;

        public bool Enabled => true;

        public string VisualName => nameof(ShowIndicatorSettingsChartCommand);

        public void Execute()
        {
            this.indicator.Chart?.CallSettingsRequested(this.indicator.Indicator.Name);
        }
    }
}
