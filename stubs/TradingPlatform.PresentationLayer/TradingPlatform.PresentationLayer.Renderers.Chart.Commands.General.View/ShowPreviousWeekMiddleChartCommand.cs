// Stand-in for the trading platform's API: the chart command that shows or hides the previous week's middle line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowPreviousWeekMiddleChartCommand : ShowPriceLevelChartCommand
    {
        public ShowPreviousWeekMiddleChartCommand(Chart chart) : base(chart, r => r.PrevWeekMiddleVisible, (r, v) => r.PrevWeekMiddleVisible = v) { }
    }
}
