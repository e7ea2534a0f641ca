// Stand-in for the trading platform's API: a trading signal that a connection's vendor publishes, updates or withdraws.
using System;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageTradingSignal : Message
    {
        public string Id { get; set; }
        public string Source { get; set; }
        public string Ticker { get; set; }
        public string Root { get; set; }
        public Side Side { get; set; }
        public string Status { get; set; }
        public double Confidence { get; set; }
        public double Profitability { get; set; }
        public double EntryPrice { get; set; }
        public double TargetPrice { get; set; }
        public double StopPrice { get; set; }
        public OrderTypeBehavior OrderTypeBehavior { get; set; }
        public DateTime Published { get; set; }
        public DateTime Updated { get; set; }
        public DateTime ExpiresAt { get; set; }
        public string Duration { get; set; }
        public string Details { get; set; }
        public string Description { get; set; }

        /// <summary>True when the vendor withdraws the signal.</summary>
        public bool IsDeleted { get; set; }
    }
}
