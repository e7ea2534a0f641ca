// Stand-in for the trading platform's API: the chart command that shows or hides the previous close line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowPreviousCloseLineChartCommand : ShowPriceLevelChartCommand
    {
        public ShowPreviousCloseLineChartCommand(Chart chart) : base(chart, r => r.PrevCloseVisible, (r, v) => r.PrevCloseVisible = v) { }
    }
}
