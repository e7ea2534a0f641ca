// Stand-in for the trading platform's API: the chart command that shows or hides the previous month's high line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowPreviousMonthHighChartCommand : ShowPriceLevelChartCommand
    {
        public ShowPreviousMonthHighChartCommand(Chart chart) : base(chart, r => r.PrevMonthHighVisible, (r, v) => r.PrevMonthHighVisible = v) { }
    }
}
