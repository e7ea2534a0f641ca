// Stand-in for the trading platform's API: a period's length and order, as history aggregations compare them.
using System;
namespace TradingPlatform.BusinessLayer
{
    public readonly partial struct Period : IComparable<Period>
    {
        public Period(HeikenAshiSource source, int periodMultiplier)
            : this((BasePeriod)source, periodMultiplier)
        {
        }

        /// <summary>Length of one bar in ticks (zero for a tick period).</summary>
        public long Ticks => this.Duration.Ticks;

        public int CompareTo(Period other) => this.BasePeriod == BasePeriod.Tick && other.BasePeriod == BasePeriod.Tick
            ? this.PeriodMultiplier.CompareTo(other.PeriodMultiplier)
            : this.Ticks.CompareTo(other.Ticks);

        public static bool operator >(Period a, Period b) => a.CompareTo(b) > 0;

        public static bool operator <(Period a, Period b) => a.CompareTo(b) < 0;
    }
}
