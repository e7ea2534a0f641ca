// Stand-in for the trading platform's API: the chart command that shows or hides the lower price limit line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowPriceLimitLowChartCommand : ShowPriceLevelChartCommand
    {
        public ShowPriceLimitLowChartCommand(Chart chart) : base(chart, r => r.PriceLimitLowVisible, (r, v) => r.PriceLimitLowVisible = v) { }
    }
}
