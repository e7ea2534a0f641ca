// Stand-in for the trading platform's API: the chart command that shows or hides the previous month's middle line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowPreviousMonthMiddleChartCommand : ShowPriceLevelChartCommand
    {
        public ShowPreviousMonthMiddleChartCommand(Chart chart) : base(chart, r => r.PrevMonthMiddleVisible, (r, v) => r.PrevMonthMiddleVisible = v) { }
    }
}
