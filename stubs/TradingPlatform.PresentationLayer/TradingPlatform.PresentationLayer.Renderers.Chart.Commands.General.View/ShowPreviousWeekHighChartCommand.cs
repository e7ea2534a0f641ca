// Stand-in for the trading platform's API: the chart command that shows or hides the previous week's high line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowPreviousWeekHighChartCommand : ShowPriceLevelChartCommand
    {
        public ShowPreviousWeekHighChartCommand(Chart chart) : base(chart, r => r.PrevWeekHighVisible, (r, v) => r.PrevWeekHighVisible = v) { }
    }
}
