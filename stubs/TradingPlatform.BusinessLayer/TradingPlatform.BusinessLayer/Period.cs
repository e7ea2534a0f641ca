// Stand-in for the trading platform's API: a bar period: a unit and a multiplier.
using System;

namespace TradingPlatform.BusinessLayer
{
    public readonly partial struct Period : IEquatable<Period>
    {
        public static readonly Period TICK1 = new Period(BasePeriod.Tick, 1);
        public static readonly Period SECOND1 = new Period(BasePeriod.Second, 1);
        public static readonly Period MIN1 = new Period(BasePeriod.Minute, 1);
        public static readonly Period MIN3 = new Period(BasePeriod.Minute, 3);
        public static readonly Period MIN5 = new Period(BasePeriod.Minute, 5);
        public static readonly Period MIN15 = new Period(BasePeriod.Minute, 15);
        public static readonly Period MIN30 = new Period(BasePeriod.Minute, 30);
        public static readonly Period HOUR1 = new Period(BasePeriod.Hour, 1);
        public static readonly Period HOUR2 = new Period(BasePeriod.Hour, 2);
        public static readonly Period HOUR4 = new Period(BasePeriod.Hour, 4);
        public static readonly Period HOUR6 = new Period(BasePeriod.Hour, 6);
        public static readonly Period HOUR12 = new Period(BasePeriod.Hour, 12);
        public static readonly Period DAY1 = new Period(BasePeriod.Day, 1);
        public static readonly Period WEEK1 = new Period(BasePeriod.Week, 1);
        public static readonly Period MONTH1 = new Period(BasePeriod.Month, 1);

        public Period(BasePeriod basePeriod, int periodMultiplier)
        {
            this.BasePeriod = basePeriod;
            this.PeriodMultiplier = periodMultiplier;
        }

        public BasePeriod BasePeriod { get; init; }
        public int PeriodMultiplier { get; init; }

        /// <summary>The period's length (months as 30 days, years as 365); zero for ticks.</summary>
        public TimeSpan Duration => this.BasePeriod switch
        {
            BasePeriod.Second => TimeSpan.FromSeconds(this.PeriodMultiplier),
            BasePeriod.Minute => TimeSpan.FromMinutes(this.PeriodMultiplier),
            BasePeriod.Hour => TimeSpan.FromHours(this.PeriodMultiplier),
            BasePeriod.Day => TimeSpan.FromDays(this.PeriodMultiplier),
            BasePeriod.Week => TimeSpan.FromDays(7 * this.PeriodMultiplier),
            BasePeriod.Month => TimeSpan.FromDays(30 * this.PeriodMultiplier),
            BasePeriod.Year => TimeSpan.FromDays(365 * this.PeriodMultiplier),
            _ => TimeSpan.Zero,
        };

        public bool Equals(Period other) => this.BasePeriod == other.BasePeriod && this.PeriodMultiplier == other.PeriodMultiplier;
        public override bool Equals(object obj) => obj is Period other && this.Equals(other);
        public override int GetHashCode() => ((int)this.BasePeriod * 397) ^ this.PeriodMultiplier;
        public static bool operator ==(Period left, Period right) => left.Equals(right);
        public static bool operator !=(Period left, Period right) => !left.Equals(right);
        public override string ToString() => $"{this.PeriodMultiplier} {this.BasePeriod}";
    }
}
