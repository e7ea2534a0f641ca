// Stand-in for the trading platform's API: a request for a symbol's history.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryRequestParameters : RequestParameters
    {
        private string symbolId;

        public Symbol Symbol { get; set; }
        public string SymbolId { get => this.Symbol?.Id ?? this.symbolId; set => this.symbolId = value; }
        public HistoryAggregation Aggregation { get; set; }
        public HistoryType HistoryType { get; set; }
        public DateTime FromTime { get; set; }
        public DateTime ToTime { get; set; }
    }
}
