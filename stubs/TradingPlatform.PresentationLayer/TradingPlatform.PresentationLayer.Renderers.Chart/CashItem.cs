// Stand-in for the trading platform's API: the history that a chart series shows (its symbol's history of the chart's
// aggregation, indexed from the newest item back, as the history and its indicators are; live items come in as the
// history gets them).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class CashItem
    {
        public HistoricalData historicalData;

        public CashItem(HistoricalData historicalData) => this.historicalData = historicalData;

        public int Count => this.historicalData.Count;

        public HistoryItem this[int index] => (HistoryItem)this.historicalData[index, SeekOriginHistory.End];

        public double this[int index, PriceType priceType] => this[index][priceType];
    }
}
