// Stand-in for the trading platform's API: a fill pushed or returned by a vendor.
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageTrade : Message
    {
        public string TradeId { get; set; }
        public string AccountId { get; set; }
        public string SymbolId { get; set; }
        public string OrderId { get; set; }
        public double Price { get; set; }
        public Side Side { get; set; }
        public double Quantity { get; set; }
        public DateTime DateTime { get; set; }
        public PnLItem Fee { get; set; }
        public PnLItem GrossPnl { get; set; }
        public PnLItem NetPnl { get; set; }
    }
}
