// Stand-in for the trading platform's API: the chart command that shows or hides the month's open line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowMonthOpenChartCommand : ShowPriceLevelChartCommand
    {
        public ShowMonthOpenChartCommand(Chart chart) : base(chart, r => r.MonthOpenVisible, (r, v) => r.MonthOpenVisible = v) { }
    }
}
