// Stand-in for the trading platform's API: a working order.
using System;
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class Order : IOrder
    {
        private Account account;

        internal Order(Connection connection, string id)
        {
            this.Connection = connection;
            this.Id = id;
        }

        public Connection Connection { get; }
        public override string ConnectionId => this.Connection.Id;
        public override string Id { get; }
        public Symbol Symbol { get; private set; }
        public override Account Account => this.account;
        public Side Side { get; private set; }
        public string OrderTypeId { get; private set; }
        public OrderType OrderType => this.Connection.OrderTypes.FirstOrDefault(t => t.Id == this.OrderTypeId);
        public double Price { get; private set; }
        public double TriggerPrice { get; private set; }
        public double TotalQuantity { get; private set; }
        public double FilledQuantity { get; private set; }
        public double RemainingQuantity => this.TotalQuantity - this.FilledQuantity;
        public OrderStatus Status { get; private set; }
        public TimeInForce TimeInForce { get; private set; }
        public DateTime LastUpdateTime { get; private set; }
        public string GroupId { get; private set; }

        internal void Update(MessageOpenOrder message, Symbol symbol, Account account)
        {
            this.Symbol = symbol;
            this.account = account;
            this.Side = message.Side;
            this.OrderTypeId = message.OrderTypeId;
            this.Price = message.Price;
            this.TriggerPrice = message.TriggerPrice;
            this.TotalQuantity = message.TotalQuantity;
            this.FilledQuantity = message.FilledQuantity;
            this.Status = message.Status;
            this.TimeInForce = message.TimeInForce;
            this.LastUpdateTime = message.LastUpdateTime;
            this.GroupId = message.GroupId;
            this.UpdateDetails(message);
        }

        public TradingOperationResult Cancel() => Core.Instance.CancelOrder(this);
    }
}
