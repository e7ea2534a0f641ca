// Stand-in for the trading platform's API: the chart command that shows or hides the month's middle line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowMonthMiddleChartCommand : ShowPriceLevelChartCommand
    {
        public ShowMonthMiddleChartCommand(Chart chart) : base(chart, r => r.MonthMiddleVisible, (r, v) => r.MonthMiddleVisible = v) { }
    }
}
