// Stand-in for the trading platform's API: the three-hour period.
namespace TradingPlatform.BusinessLayer
{
    public readonly partial struct Period
    {
        public static readonly Period HOUR3 = new Period(BasePeriod.Hour, 3);
    }
}
