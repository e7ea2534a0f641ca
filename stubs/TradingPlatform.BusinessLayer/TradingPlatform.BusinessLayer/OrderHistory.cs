// Stand-in for the trading platform's API: one entry of the orders history (an order's state at a change).
using System;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class OrderHistory
    {
        internal OrderHistory(Connection connection, MessageOrderHistory message, Symbol symbol, Account account)
        {
            this.Connection = connection;
            this.Id = message.OrderId;
            this.Symbol = symbol;
            this.Account = account;
            this.Side = message.Side;
            this.OrderTypeId = message.OrderTypeId;
            this.Price = message.Price;
            this.TriggerPrice = message.TriggerPrice;
            this.TotalQuantity = message.TotalQuantity;
            this.FilledQuantity = message.FilledQuantity;
            this.Status = message.Status;
            this.LastUpdateTime = message.LastUpdateTime;
            this.CopyDetails(message);
            this.CopyBrackets(message);
        }

        public Connection Connection { get; }
        public override string ConnectionId => this.Connection.Id;
        public override string Id { get; }
        public Symbol Symbol { get; }
        public override Account Account { get; }
        public Side Side { get; }
        public string OrderTypeId { get; }
        public double Price { get; }
        public double TriggerPrice { get; }
        public double TotalQuantity { get; }
        public double FilledQuantity { get; }
        public double RemainingQuantity => this.TotalQuantity - this.FilledQuantity;
        public OrderStatus Status { get; }
        public DateTime LastUpdateTime { get; }
    }
}
