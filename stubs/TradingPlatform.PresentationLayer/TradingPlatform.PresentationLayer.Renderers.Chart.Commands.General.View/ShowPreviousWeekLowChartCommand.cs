// Stand-in for the trading platform's API: the chart command that shows or hides the previous week's low line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowPreviousWeekLowChartCommand : ShowPriceLevelChartCommand
    {
        public ShowPreviousWeekLowChartCommand(Chart chart) : base(chart, r => r.PrevWeekLowVisible, (r, v) => r.PrevWeekLowVisible = v) { }
    }
}
