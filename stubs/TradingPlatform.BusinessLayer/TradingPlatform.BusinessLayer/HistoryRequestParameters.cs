// Stand-in for the trading platform's API: what a history request asks for: symbol, aggregation and time range.
using System;
using System.Threading;
namespace TradingPlatform.BusinessLayer
{
    public class HistoryRequestParameters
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
        }

        public Symbol Symbol { get; set; }

        public HistoryAggregation Aggregation { get; set; }

        public DateTime FromTime { get; set; }

        public DateTime ToTime { get; set; }

        public CancellationToken CancellationToken { get; set; }

        public HistoryRequestParameters Copy => new HistoryRequestParameters(this);
    }
}
