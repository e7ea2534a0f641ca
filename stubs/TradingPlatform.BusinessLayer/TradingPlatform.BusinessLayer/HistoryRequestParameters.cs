// Stand-in for the trading platform's API: what a history request asks for: symbol, aggregation and time range.
using System;
using System.Threading;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryRequestParameters : RequestParameters
    {
        public HistoryRequestParameters()
        {
        }

        public HistoryRequestParameters(HistoryRequestParameters other)
        {
            this.Symbol = other.Symbol;
            this.Aggregation = other.Aggregation;
            this.FromTime = other.FromTime;
            this.ToTime = other.ToTime;
            this.CancellationToken = other.CancellationToken;
            this.RequestId = other.RequestId;
            this.SymbolId = other.SymbolId;
            this.HistoryType = other.HistoryType;
            this.ForceReload = other.ForceReload;
            this.SessionsContainer = other.SessionsContainer;
            this.IsResetOnSessionBoundaryEnabled = other.IsResetOnSessionBoundaryEnabled;
        }

        private string symbolId;

        public Symbol Symbol { get; set; }

        public string SymbolId { get => this.Symbol?.Id ?? this.symbolId; set => this.symbolId = value; }

        public HistoryType HistoryType { get; set; }

        public HistoryAggregation Aggregation { get; set; }

        public DateTime FromTime { get; set; }

        public DateTime ToTime { get; set; }

        public HistoryRequestParameters Copy => new HistoryRequestParameters(this);
    }
}
