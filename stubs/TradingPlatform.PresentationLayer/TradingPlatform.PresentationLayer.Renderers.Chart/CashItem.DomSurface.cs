// Stand-in for the trading platform's API: a chart's history item that loads its history itself: a request makes the
// history (the symbol's, unless a subclass makes another kind) and the one before it is disposed.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class CashItem
    {
        public CashItem()
        {
        }

        public void Load(HistoryRequestParameters request)
        {
            if (this.historicalData != null)
                this.DisposeHistoricalData(this.historicalData);
            this.historicalData = this.CreateHistoricalData(request);
        }

        protected virtual HistoricalData CreateHistoricalData(HistoryRequestParameters request) => request.Symbol.GetHistory(request);

        protected virtual void DisposeHistoricalData(HistoricalData historicalData) => historicalData.Dispose();
    }
}
