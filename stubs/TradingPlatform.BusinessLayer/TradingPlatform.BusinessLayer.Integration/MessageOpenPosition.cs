// Stand-in for the trading platform's API: an open position pushed by a vendor.
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageOpenPosition : Message
    {
        public MessageOpenPosition(string symbolId) => this.SymbolId = symbolId;

        public string SymbolId { get; set; }
        public string PositionId { get; set; }
        public string AccountId { get; set; }
        public DateTime OpenTime { get; set; }
        public Side Side { get; set; }
        public double Quantity { get; set; }
        public double OpenPrice { get; set; }
    }
}
