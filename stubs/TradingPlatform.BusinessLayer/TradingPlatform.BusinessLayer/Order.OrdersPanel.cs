// Stand-in for the trading platform's API: what a working order keeps of its vendor's messages beside its state (its
// expiration, the broker's status, average fill, position, comment, stop loss and take profit), and its updates.
using System;
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class Order
    {
        public string UniqueId => this.ConnectionId + "_" + this.Id;
        public DateTime ExpirationTime { get; private set; }
        public string OriginalStatus { get; private set; }
        public double AverageFillPrice { get; private set; }
        public string PositionId { get; private set; }
        public string Comment { get; private set; }
        public double TrailOffset { get; private set; }
        public AdditionalInfoCollection AdditionalInfo { get; private set; }
        public SlTpHolder[] StopLossItems { get; private set; } = Array.Empty<SlTpHolder>();
        public SlTpHolder[] TakeProfitItems { get; private set; } = Array.Empty<SlTpHolder>();
        public SlTpHolder StopLoss => this.StopLossItems.FirstOrDefault();
        public SlTpHolder TakeProfit => this.TakeProfitItems.FirstOrDefault();

        public event Action<IOrder> Updated;

        /// <summary>The average fill price when the order was filled, else its price (its trigger price for stop orders).</summary>
        public double GetExecutionPrice()
        {
            if (this.FilledQuantity > 0 && !this.AverageFillPrice.IsNanOrDefault())
                return this.AverageFillPrice;
            return this.Price.IsNanOrDefault() ? this.TriggerPrice : this.Price;
        }

        private void UpdateDetails(MessageOpenOrder message)
        {
            this.ExpirationTime = message.ExpirationTime;
            this.OriginalStatus = message.OriginalStatus;
            this.AverageFillPrice = message.AverageFillPrice;
            this.PositionId = message.PositionId;
            this.Comment = message.Comment;
            this.TrailOffset = message.TrailOffset;
            this.AdditionalInfo = message.AdditionalInfoItems == null ? null : new AdditionalInfoCollection(message.AdditionalInfoItems);
            this.StopLossItems = message.StopLossItems?.ToArray() ?? Array.Empty<SlTpHolder>();
            this.TakeProfitItems = message.TakeProfitItems?.ToArray() ?? Array.Empty<SlTpHolder>();
            this.Updated?.Invoke(this);
        }
    }
}
