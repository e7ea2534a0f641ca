// Stand-in for the trading platform's API: the chart command that shows or hides the previous day's low line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowPreviousDayLowChartCommand : ShowPriceLevelChartCommand
    {
        public ShowPreviousDayLowChartCommand(Chart chart) : base(chart, r => r.PrevLowVisible, (r, v) => r.PrevLowVisible = v) { }
    }
}
