// Stand-in for the trading platform's API: the index of the series' interval (bar) that a shown bar is.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeriesCacheScreenData
    {
        public int BaseIntervalIndex => this.BarIndex;
    }
}
