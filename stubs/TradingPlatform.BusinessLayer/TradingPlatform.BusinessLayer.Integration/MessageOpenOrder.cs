// Stand-in for the trading platform's API: an open (working) order pushed by a vendor.
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageOpenOrder : Message
    {
        public MessageOpenOrder(string symbolId) => this.SymbolId = symbolId;

        public string SymbolId { get; set; }
        public string AccountId { get; set; }
        public string OrderId { get; set; }
        public OrderStatus Status { get; set; }
        public string OrderTypeId { get; set; }
        public Side Side { get; set; }
        public double TotalQuantity { get; set; }
        public double FilledQuantity { get; set; }
        public DateTime LastUpdateTime { get; set; }
        public double Price { get; set; }
        public double TriggerPrice { get; set; }
        public string OriginalStatus { get; set; }
        public TimeInForce TimeInForce { get; set; }
        public string GroupId { get; set; }
    }
}
