// Stand-in for the trading platform's API: the chart command that shows or hides the previous day's open line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowPreviousDayOpenChartCommand : ShowPriceLevelChartCommand
    {
        public ShowPreviousDayOpenChartCommand(Chart chart) : base(chart, r => r.PrevOpenPriceVisible, (r, v) => r.PrevOpenPriceVisible = v) { }
    }
}
