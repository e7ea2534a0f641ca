// Stand-in for the trading platform's API: a bar period: a unit and a multiplier, compared by length.
using System;
namespace TradingPlatform.BusinessLayer
{
    public readonly struct Period : IComparable<Period>
    {
        public static readonly Period TICK1 = new Period(BasePeriod.Tick, 1);
        public static readonly Period SECOND1 = new Period(BasePeriod.Second, 1);
        public static readonly Period MIN1 = new Period(BasePeriod.Minute, 1);
        public static readonly Period MIN15 = new Period(BasePeriod.Minute, 15);
        public static readonly Period HOUR1 = new Period(BasePeriod.Hour, 1);
        public static readonly Period DAY1 = new Period(BasePeriod.Day, 1);

        public BasePeriod BasePeriod { get; }

        public int PeriodMultiplier { get; }

        public Period(BasePeriod basePeriod, int periodMultiplier)
        {
            this.BasePeriod = basePeriod;
            this.PeriodMultiplier = periodMultiplier;
        }

        public Period(HeikenAshiSource source, int periodMultiplier)
            : this((BasePeriod)source, periodMultiplier)
        {
        }

        /// <summary>Length of one bar in ticks (a month counts 30 days, a year 365; a tick period has none).</summary>
        public long Ticks => this.PeriodMultiplier * this.BasePeriod switch
        {
            BasePeriod.Second => TimeSpan.TicksPerSecond,
            BasePeriod.Minute => TimeSpan.TicksPerMinute,
            BasePeriod.Hour => TimeSpan.TicksPerHour,
            BasePeriod.Day => TimeSpan.TicksPerDay,
            BasePeriod.Week => 7 * TimeSpan.TicksPerDay,
            BasePeriod.Month => 30 * TimeSpan.TicksPerDay,
            BasePeriod.Year => 365 * TimeSpan.TicksPerDay,
            _ => 0,
        };

        public int CompareTo(Period other) => this.BasePeriod == BasePeriod.Tick && other.BasePeriod == BasePeriod.Tick
            ? this.PeriodMultiplier.CompareTo(other.PeriodMultiplier)
            : this.Ticks.CompareTo(other.Ticks);

        public static bool operator >(Period a, Period b) => a.CompareTo(b) > 0;

        public static bool operator <(Period a, Period b) => a.CompareTo(b) < 0;

        public static bool operator ==(Period a, Period b) => a.BasePeriod == b.BasePeriod && a.PeriodMultiplier == b.PeriodMultiplier;

        public static bool operator !=(Period a, Period b) => !(a == b);

        public override bool Equals(object obj) => obj is Period p && p == this;

        public override int GetHashCode() => HashCode.Combine(this.BasePeriod, this.PeriodMultiplier);

        public override string ToString() => $"{this.PeriodMultiplier} {this.BasePeriod}";
    }
}
