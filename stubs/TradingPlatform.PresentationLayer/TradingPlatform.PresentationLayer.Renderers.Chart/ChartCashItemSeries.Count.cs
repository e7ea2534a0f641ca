// Stand-in for the trading platform's API: the number of bars of a chart's series.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeries
    {
        public override int Count => this.CashItem?.Count ?? 0;
    }
}
