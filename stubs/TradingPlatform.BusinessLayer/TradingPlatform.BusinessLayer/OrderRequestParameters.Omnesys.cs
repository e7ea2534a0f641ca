// Stand-in for the trading platform's API: the order type's settings (they give the request its side, quantity, prices
// and time in force), and take-profit and stop-loss tiers.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderRequestParameters
    {
        private IList<SettingItem> additionalParameters = new List<SettingItem>();

        /// <summary>The order's settings; setting them gives the request the values of those that its order type
        /// offers (side, quantity, prices, time in force).</summary>
        public IList<SettingItem> AdditionalParameters
        {
            get => this.additionalParameters;
            set
            {
                this.additionalParameters = value;
                if (value == null)
                    return;
                if (value.TryGetValue(OrderType.SideSettingName, out Side side))
                    this.Side = side;
                if (value.TryGetValue(OrderType.QuantitySettingName, out double quantity))
                    this.Quantity = quantity;
                if (value.TryGetValue(OrderType.PriceSettingName, out double price))
                    this.Price = price;
                if (value.TryGetValue(OrderType.TriggerPriceSettingName, out double triggerPrice))
                    this.TriggerPrice = triggerPrice;
                if (value.TryGetValue(OrderType.TrailOffsetSettingName, out double trailOffset))
                    this.TrailOffset = trailOffset;
                if (value.TryGetValue(OrderType.TimeInForceSettingName, out TimeInForce timeInForce))
                    this.TimeInForce = timeInForce;
            }
        }
        public List<SlTpHolder> TakeProfitItems { get; set; } = new List<SlTpHolder>();
        public List<SlTpHolder> StopLossItems { get; set; } = new List<SlTpHolder>();
    }
}
