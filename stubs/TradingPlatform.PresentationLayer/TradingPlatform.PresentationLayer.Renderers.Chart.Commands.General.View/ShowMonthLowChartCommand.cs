// Stand-in for the trading platform's API: the chart command that shows or hides the month's low line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowMonthLowChartCommand : ShowPriceLevelChartCommand
    {
        public ShowMonthLowChartCommand(Chart chart) : base(chart, r => r.MonthLowVisible, (r, v) => r.MonthLowVisible = v) { }
    }
}
