// Stand-in for the trading platform's API: the chart command that shows or hides the previous month's low line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowPreviousMonthLowChartCommand : ShowPriceLevelChartCommand
    {
        public ShowPreviousMonthLowChartCommand(Chart chart) : base(chart, r => r.PrevMonthLowVisible, (r, v) => r.PrevMonthLowVisible = v) { }
    }
}
