// Stand-in for the trading platform's API: the chart command that shows or hides the day's open line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowOpenPriceChartCommand : ShowPriceLevelChartCommand
    {
        public ShowOpenPriceChartCommand(Chart chart) : base(chart, r => r.OpenPriceVisible, (r, v) => r.OpenPriceVisible = v) { }
    }
}
