// Stand-in for the trading platform's API: the chart command that shows or hides the previous month's open line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowPreviousMonthOpenChartCommand : ShowPriceLevelChartCommand
    {
        public ShowPreviousMonthOpenChartCommand(Chart chart) : base(chart, r => r.PrevMonthOpenVisible, (r, v) => r.PrevMonthOpenVisible = v) { }
    }
}
