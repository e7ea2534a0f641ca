// Stand-in for the trading platform's API: the chart command that shows or hides the week's open line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowWeekOpenChartCommand : ShowPriceLevelChartCommand
    {
        public ShowWeekOpenChartCommand(Chart chart) : base(chart, r => r.WeekOpenVisible, (r, v) => r.WeekOpenVisible = v) { }
    }
}
