// Stand-in for the trading platform's API: the chart command that shows or hides the chart's indicators.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Indicators
{
    public partial class ShowOrHideAllIndicatorsChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public ShowOrHideAllIndicatorsChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(ShowOrHideAllIndicatorsChartCommand);

        public bool IsActive => this.chart.IndicatorRenderers.Exists(r => r.Visible);

        public void Execute()
        {
            var visible = !this.IsActive;
            this.chart.IndicatorRenderers.ForEach(r => r.Visible = visible);
        }
    }
}
