// Stand-in for the trading platform's API: the chart command that shows or hides the week's middle line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowWeekMiddleChartCommand : ShowPriceLevelChartCommand
    {
        public ShowWeekMiddleChartCommand(Chart chart) : base(chart, r => r.WeekMiddleVisible, (r, v) => r.WeekMiddleVisible = v) { }
    }
}
