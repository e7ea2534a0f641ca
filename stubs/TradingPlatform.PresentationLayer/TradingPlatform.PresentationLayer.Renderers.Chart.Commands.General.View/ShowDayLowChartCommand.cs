// Stand-in for the trading platform's API: the chart command that shows or hides the day's low line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowDayLowChartCommand : ShowPriceLevelChartCommand
    {
        public ShowDayLowChartCommand(Chart chart) : base(chart, r => r.LowVisible, (r, v) => r.LowVisible = v) { }
    }
}
