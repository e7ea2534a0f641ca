// Stand-in for the trading platform's API: a symbol's history for strategies.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        /// <summary>The symbol's bars of the period from the time on, kept up to date from its live prices.</summary>
        public HistoricalData GetHistory(Period period, HistoryType historyType, DateTime fromTime) => new HistoricalData(this, period, historyType, fromTime);
    }
}
