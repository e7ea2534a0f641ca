// Stand-in for the trading platform's API: the source bars of Heiken Ashi (named after the period units, plus ticks and volume).
namespace TradingPlatform.BusinessLayer
{
    public enum HeikenAshiSource
    {
        Second = BasePeriod.Second,
        Minute = BasePeriod.Minute,
        Hour = BasePeriod.Hour,
        Day = BasePeriod.Day,
        Week = BasePeriod.Week,
        Month = BasePeriod.Month,
        Year = BasePeriod.Year,
        Ticks = 100,
        Volume = 101,
    }
}
