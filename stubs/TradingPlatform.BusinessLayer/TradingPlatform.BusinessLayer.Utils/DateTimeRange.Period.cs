// Stand-in for the trading platform's API: a range of one period back from now (moved on by Update).
namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class DateTimeRange
    {
        public DateTimeRange(Period period)
            : this(period, DateTimeRangeType.DynamicFromTheLastPeriod)
        {
        }
    }
}
