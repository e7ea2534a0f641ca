// Stand-in for the trading platform's API: how a history recalculates its indicators (kept as set), and what a history
// made by a subclass stops when it is disposed and tells of its new items.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class HistoricalData
    {
        public IndicatorCalculationBehavior IndicatorCalculationBehavior { get; set; }

        protected void OnDisposed(Action action) => this.unsubscribe += action;

        protected void OnNewHistoryItem(IHistoryItem item) => this.NewHistoryItem?.Invoke(this, new HistoryEventArgs { HistoryItem = item });
    }
}
