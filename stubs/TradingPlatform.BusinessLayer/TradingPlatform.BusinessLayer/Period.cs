// Stand-in for the trading platform's API: a bar period, a multiplier of a base period (1 minute, 4 hours...).
namespace TradingPlatform.BusinessLayer
{
    public partial struct Period
    {
        public Period(BasePeriod basePeriod, int periodMultiplier)
        {
            this.BasePeriod = basePeriod;
            this.PeriodMultiplier = periodMultiplier;
        }

        public BasePeriod BasePeriod { get; init; }
        public int PeriodMultiplier { get; init; }

        public override string ToString() => $"{this.PeriodMultiplier} - {this.BasePeriod}";
    }
}
