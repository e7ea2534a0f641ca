// Stand-in for the trading platform's API: whether an aggregation's bars are a fixed period long (a time period to build
// by) or not.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class HistoryAggregation
    {
        public virtual TimeScaleType TimeScaleType => this.GetPeriod.Ticks > 0 ? TimeScaleType.Time : TimeScaleType.Tick;
    }
}
