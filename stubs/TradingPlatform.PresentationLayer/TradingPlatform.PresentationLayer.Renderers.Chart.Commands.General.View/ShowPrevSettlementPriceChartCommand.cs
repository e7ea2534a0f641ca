// Stand-in for the trading platform's API: the chart command that shows or hides the previous settlement price line.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public partial class ShowPrevSettlementPriceChartCommand : ShowPriceLevelChartCommand
    {
        public ShowPrevSettlementPriceChartCommand(Chart chart) : base(chart, r => r.PrevSettlementPriceVisible, (r, v) => r.PrevSettlementPriceVisible = v) { }
    }
}
