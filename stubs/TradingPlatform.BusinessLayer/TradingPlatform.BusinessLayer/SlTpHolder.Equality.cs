// Stand-in for the trading platform's API: two stop loss or take profit tiers are equal when all their values are.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class SlTpHolder
    {
        public override bool Equals(object obj) => obj is SlTpHolder other && this.Type == other.Type && this.Price.Equals(other.Price) &&
            this.PriceMeasurement == other.PriceMeasurement && this.Quantity.Equals(other.Quantity) && this.LimitPrice.Equals(other.LimitPrice) && this.IsTrailing == other.IsTrailing;

        public override int GetHashCode() => HashCode.Combine(this.Type, this.Price, this.PriceMeasurement, this.Quantity, this.LimitPrice, this.IsTrailing);
    }
}
