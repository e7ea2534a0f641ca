// Stand-in for the trading platform's API: an item of a VWAP history (a VWAP point at its bar's time).
using TradingPlatform.BusinessLayer.Abstractions;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryItemVwap : HistoryItem, IVwapHistoryItem
    {
        public HistoryItemVwap(VwapPoint point)
        {
            this.Point = point;
            this.TicksLeft = point.TimeLeft.Ticks;
        }

        public VwapPoint Point { get; set; }

        public int RangeIndex => this.Point.RangeIndex;

        public double Value => this.Point.Value;

        public double STDCoefficient => this.Point.STDCoefficient;

        public double MPDCoefficient => this.Point.MPDCoefficient;

        public VwapDirection Direction => this.Point.Direction;

        public double GetDeviationPrice(double deviation) => this.Point.Value + deviation;

        public override double this[PriceType priceType] => priceType == PriceType.Volume ? this.Point.CumulativeVolume : this.Point.Value;
    }
}
