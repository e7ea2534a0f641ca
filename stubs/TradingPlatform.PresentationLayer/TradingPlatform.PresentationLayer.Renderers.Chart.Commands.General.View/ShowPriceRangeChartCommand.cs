// Stand-in for the trading platform's API: the chart command that shows or hides the price limit lines of the chart's day
// high/low renderer.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowPriceRangeChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public ShowPriceRangeChartCommand(Chart chart) => this.chart = chart;

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(ShowPriceRangeChartCommand);

        public bool IsActive => this.chart.DayHighLowRenderer.PriceLimitsVisible;

        public void Execute() => this.chart.DayHighLowRenderer.PriceLimitsVisible = !this.chart.DayHighLowRenderer.PriceLimitsVisible;
    }
}
