// Stand-in for the trading platform's API: a shown bar's open and close, and whether it is a hole (no bar).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeriesCacheScreenData
    {
        public bool Hole => this.HistoryItem == null;

        public double Open => this.HistoryItem[PriceType.Open];

        public double Close => this.HistoryItem[PriceType.Close];
    }
}
