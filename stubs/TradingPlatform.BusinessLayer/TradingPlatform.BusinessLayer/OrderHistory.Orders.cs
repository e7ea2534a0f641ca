// Stand-in for the trading platform's API: what the orders history panel shows of a historical order beside its state:
// its time in force and expiration, group, the broker's own status, comment, average fill price, its order type, and
// the price it was (or would be) executed at.
using System;
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class OrderHistory : IOrder
    {
        public TimeInForce TimeInForce { get; private set; }
        public DateTime ExpirationTime { get; private set; }
        public string GroupId { get; private set; }
        public string OriginalStatus { get; private set; }
        public string Comment { get; private set; }
        public double AverageFillPrice { get; private set; }

        /// <summary>Further details of the order that its vendor gave (none here).</summary>
        public AdditionalInfoCollection AdditionalInfo { get; private set; }

        public OrderType OrderType => this.Connection?.OrderTypes.FirstOrDefault(t => t.Id == this.OrderTypeId);

        /// <summary>The average fill price when the order was filled, else its price (its trigger price for stop orders).</summary>
        public double GetExecutionPrice()
        {
            if (this.FilledQuantity > 0 && !this.AverageFillPrice.IsNanOrDefault())
                return this.AverageFillPrice;
            return this.Price.IsNanOrDefault() ? this.TriggerPrice : this.Price;
        }

        private void CopyDetails(MessageOrderHistory message)
        {
            this.TimeInForce = message.TimeInForce;
            this.ExpirationTime = message.ExpirationTime;
            this.GroupId = message.GroupId;
            this.OriginalStatus = message.OriginalStatus;
            this.Comment = message.Comment;
            this.AverageFillPrice = message.AverageFillPrice;
        }
    }
}
