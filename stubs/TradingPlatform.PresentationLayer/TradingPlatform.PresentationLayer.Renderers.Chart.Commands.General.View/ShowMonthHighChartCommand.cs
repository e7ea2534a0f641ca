// Stand-in for the trading platform's API: the chart command that shows or hides the month's high line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowMonthHighChartCommand : ShowPriceLevelChartCommand
    {
        public ShowMonthHighChartCommand(Chart chart) : base(chart, r => r.MonthHighVisible, (r, v) => r.MonthHighVisible = v) { }
    }
}
