// Stand-in for the trading platform's API: the unit of a period.

namespace TradingPlatform.BusinessLayer
{
    public enum BasePeriod
    {
        Tick,
        Second,
        Minute,
        Hour,
        Day,
        Week,
        Month,
        Year,
        Customizable,
    }
}
