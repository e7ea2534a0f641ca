/*
 * Defines the seven fixed time frames, from one second to one hour, each pairing a localized
 * display name with a platform Period. The private constructor makes these static fields the only
 * instances. Because equality is not overridden, lookups that key on items, such as the view
 * model's range-limits table, depend on reference identity. Values map back to items only through
 * Period comparison.
 */
namespace CorrelationMatrixPanel
{
    using TradingPlatform.BusinessLayer;

    internal sealed class TimeFrameItem
    {
        public static readonly TimeFrameItem OneSecond = new TimeFrameItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쒹()), new Period(BasePeriod.Second, 1));

        public static readonly TimeFrameItem FiveSeconds = new TimeFrameItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쒜()), new Period(BasePeriod.Second, 5));

        public static readonly TimeFrameItem FifteenSeconds = new TimeFrameItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쒌()), new Period(BasePeriod.Second, 15));

        public static readonly TimeFrameItem ThirtySeconds = new TimeFrameItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쒿()), new Period(BasePeriod.Second, 30));

        public static readonly TimeFrameItem OneMinute = new TimeFrameItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓋()), new Period(BasePeriod.Minute, 1));

        public static readonly TimeFrameItem FourMinutes = new TimeFrameItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쓮()), new Period(BasePeriod.Minute, 4));

        public static readonly TimeFrameItem OneHour = new TimeFrameItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쒇()), new Period(BasePeriod.Hour, 1));

        public string Name { get; private set; }

        /// <summary>
        /// GetTimeFrame matches stored settings against this Period with CompareTo.
        /// </summary>
        public Period Value { get; private set; }

        private TimeFrameItem(string name, Period value)
        {
            this.Name = name;
            this.Value = value;
        }
    }
}
