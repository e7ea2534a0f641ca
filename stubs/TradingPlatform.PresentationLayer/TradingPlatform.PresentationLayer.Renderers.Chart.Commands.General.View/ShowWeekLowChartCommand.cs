// Stand-in for the trading platform's API: the chart command that shows or hides the week's low line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowWeekLowChartCommand : ShowPriceLevelChartCommand
    {
        public ShowWeekLowChartCommand(Chart chart) : base(chart, r => r.WeekLowVisible, (r, v) => r.WeekLowVisible = v) { }
    }
}
