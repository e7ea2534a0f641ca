// Stand-in for the trading platform's API: the one-year period.
namespace TradingPlatform.BusinessLayer
{
    public readonly partial struct Period
    {
        public static readonly Period YEAR1 = new Period(BasePeriod.Year, 1);
    }
}
