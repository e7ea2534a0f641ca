// Stand-in for the trading platform's API: the chart command that shows or hides the day's middle price line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowDayMiddlePriceChartCommand : ShowPriceLevelChartCommand
    {
        public ShowDayMiddlePriceChartCommand(Chart chart) : base(chart, r => r.MiddlePriceVisible, (r, v) => r.MiddlePriceVisible = v) { }
    }
}
