// Stand-in for the trading platform's API: the units that bar periods are counted in.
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
    }
}
