// Stand-in for the trading platform's API: the chart command that shows or hides the previous day's middle price line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowPreviousDayMiddlePriceChartCommand : ShowPriceLevelChartCommand
    {
        public ShowPreviousDayMiddlePriceChartCommand(Chart chart) : base(chart, r => r.PrevMiddlePriceVisible, (r, v) => r.PrevMiddlePriceVisible = v) { }
    }
}
