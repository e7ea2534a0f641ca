// Stand-in for the trading platform's API: a tick size that holds in a price range, or up to a volume.
namespace TradingPlatform.BusinessLayer
{
    public partial class VariableTick
    {
        public VariableTick(double lowPrice, double highPrice, bool lowPriceIncluded, double rangeTick, double rangeTickValue, double? passThroughCommission)
            : this(rangeTick, rangeTickValue)
        {
            this.LowPrice = lowPrice;
            this.HighPrice = highPrice;
            this.LowPriceIncluded = lowPriceIncluded;
            this.PassThroughCommission = passThroughCommission;
        }

        public VariableTick(double tickSize, double tickCost, double? volumeThreshold)
            : this(tickSize, tickCost) => this.VolumeThreshold = volumeThreshold;

        public double LowPrice { get; } = double.NegativeInfinity;
        public double HighPrice { get; } = double.PositiveInfinity;
        public bool LowPriceIncluded { get; } = true;
        public double? PassThroughCommission { get; }
        public double? VolumeThreshold { get; }
        public double RangeTick => this.TickSize;
        public double RangeStart => this.LowPrice;
    }
}
