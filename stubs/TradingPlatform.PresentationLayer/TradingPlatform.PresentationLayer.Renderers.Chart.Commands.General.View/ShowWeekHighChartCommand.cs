// Stand-in for the trading platform's API: the chart command that shows or hides the week's high line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowWeekHighChartCommand : ShowPriceLevelChartCommand
    {
        public ShowWeekHighChartCommand(Chart chart) : base(chart, r => r.WeekHighVisible, (r, v) => r.WeekHighVisible = v) { }
    }
}
