// Stand-in for the trading platform's API: a local order is an order like the others (the platform holds it until it
// sends it): what it is for, its id, and the state of an order that nothing has filled yet.
using System;
using System.Linq;

namespace TradingPlatform.BusinessLayer.LocalOrders
{
    public partial class LocalOrder : IOrder
    {
        public string Id { get; set; } = Guid.NewGuid().ToString("N");
        public string UniqueId => this.ConnectionId + "_" + this.Id;
        public Symbol Symbol { get; set; }
        public Account Account { get; set; }
        public Side Side { get; set; }
        public string OrderTypeId { get; set; }
        public OrderType OrderType => Core.Instance.Connections[this.ConnectionId]?.OrderTypes.FirstOrDefault(t => t.Id == this.OrderTypeId);
        public double Price { get; set; } = double.NaN;
        public double TriggerPrice { get; set; } = double.NaN;
        public double TotalQuantity { get; set; }
        public double FilledQuantity => 0;
        public double RemainingQuantity => this.TotalQuantity;
        public TimeInForce TimeInForce { get; set; }
        public OrderStatus Status => OrderStatus.Opened;
        public string OriginalStatus => null;
        public DateTime ExpirationTime { get; set; }
        public DateTime LastUpdateTime { get; set; }
        public string GroupId { get; set; }
        public string Comment { get; set; }
        public double AverageFillPrice => double.NaN;
        public AdditionalInfoCollection AdditionalInfo => null;

        public double GetExecutionPrice() => this.Price.IsNanOrDefault() ? this.TriggerPrice : this.Price;
    }
}
