// Stand-in for the trading platform's API: the length of one unit of a base period, in ticks.
namespace TradingPlatform.BusinessLayer
{
    public readonly partial struct Period
    {
        public static long TicksInBasePeriod(BasePeriod basePeriod) => new Period(basePeriod, 1).Ticks;
    }
}
