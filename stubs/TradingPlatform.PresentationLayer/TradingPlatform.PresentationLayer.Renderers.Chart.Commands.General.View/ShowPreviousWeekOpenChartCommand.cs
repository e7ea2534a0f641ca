// Stand-in for the trading platform's API: the chart command that shows or hides the previous week's open line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowPreviousWeekOpenChartCommand : ShowPriceLevelChartCommand
    {
        public ShowPreviousWeekOpenChartCommand(Chart chart) : base(chart, r => r.PrevWeekOpenVisible, (r, v) => r.PrevWeekOpenVisible = v) { }
    }
}
