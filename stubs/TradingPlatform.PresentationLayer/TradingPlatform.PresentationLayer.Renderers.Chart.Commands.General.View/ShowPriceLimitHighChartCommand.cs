// Stand-in for the trading platform's API: the chart command that shows or hides the upper price limit line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowPriceLimitHighChartCommand : ShowPriceLevelChartCommand
    {
        public ShowPriceLimitHighChartCommand(Chart chart) : base(chart, r => r.PriceLimitHighVisible, (r, v) => r.PriceLimitHighVisible = v) { }
    }
}
