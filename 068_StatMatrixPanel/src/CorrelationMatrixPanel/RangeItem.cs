/*
 * This file defines a closed set of history ranges, each pairing a name with a Period of a
 * BasePeriod unit and a count. Every name is whatever loc.key returns for the text of an ab
 * getter, and it is set once when the static fields are initialized. Initialization runs in
 * declaration order on the first use of the class. The two properties can be set only inside the
 * class, and only the constructor sets them, so an item never changes after it is created.
 */
namespace CorrelationMatrixPanel
{
    using TradingPlatform.BusinessLayer;

    /// <summary>
    /// Selectable history ranges. The constructor is private, so these static instances are the
    /// only values, and the reference equality used as dictionary keys and list entries holds.
    /// </summary>
    internal sealed class RangeItem
    {
        /// <summary>
        /// ThirtySeconds stores BasePeriod.Second with a count of 30. The Period keeps the unit and
        /// the count apart, so 30 seconds and, for example, one minute remain different values.
        /// </summary>
        public static readonly RangeItem ThirtySeconds = new RangeItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쒞()), new Period(BasePeriod.Second, 30));

        public static readonly RangeItem OneMinute = new RangeItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓋()), new Period(BasePeriod.Minute, 1));

        public static readonly RangeItem TwoMinutes = new RangeItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쒵()), new Period(BasePeriod.Minute, 2));

        public static readonly RangeItem FourMinutes = new RangeItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쓢()), new Period(BasePeriod.Minute, 4));

        public static readonly RangeItem SixMinutes = new RangeItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쓀()), new Period(BasePeriod.Minute, 6));

        /// <summary>
        /// TwelveMinutes is Minute with a count of 12, not Hour with a count of 0.2. Counts here
        /// are whole numbers of the unit given.
        /// </summary>
        public static readonly RangeItem TwelveMinutes = new RangeItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쓴()), new Period(BasePeriod.Minute, 12));

        public static readonly RangeItem OneHour = new RangeItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쒇()), new Period(BasePeriod.Hour, 1));

        public static readonly RangeItem ThreeHours = new RangeItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쑻()), new Period(BasePeriod.Hour, 3));

        public static readonly RangeItem FiveHours = new RangeItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쒁()), new Period(BasePeriod.Hour, 5));

        public static readonly RangeItem TenHours = new RangeItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쓺()), new Period(BasePeriod.Hour, 10));

        public static readonly RangeItem TwentyHours = new RangeItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쓠()), new Period(BasePeriod.Hour, 20));

        /// <summary>
        /// OneDay uses the Day unit with a count of 1, so it is a different Period from
        /// TwentyHours, which is Hour with a count of 20, and from a Hour count of 24.
        /// </summary>
        public static readonly RangeItem OneDay = new RangeItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쒤()), new Period(BasePeriod.Day, 1));

        public static readonly RangeItem ThreeDays = new RangeItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쓖()), new Period(BasePeriod.Day, 3));

        public static readonly RangeItem SixDays = new RangeItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쓯()), new Period(BasePeriod.Day, 6));

        /// <summary>
        /// Month-based ranges have no fixed length in seconds; range filtering goes by the Ticks of
        /// the Period.
        /// </summary>
        public static readonly RangeItem OneMonth = new RangeItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쒉()), new Period(BasePeriod.Month, 1));

        public static readonly RangeItem ThreeMonths = new RangeItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쒊()), new Period(BasePeriod.Month, 3));

        /// <summary>
        /// FiveMonths is the last field declared. Nothing in this class sorts the items, so their
        /// order is declaration order only.
        /// </summary>
        public static readonly RangeItem FiveMonths = new RangeItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓢쓏()), new Period(BasePeriod.Month, 5));

        /// <summary>
        /// This is set once in the constructor. With a private setter, code outside the class
        /// cannot change it, so each static item keeps its name.
        /// </summary>
        public string Name { get; private set; }

        public Period Value { get; private set; }

        /// <summary>
        /// The constructor stores both arguments as given, with no checks.
        /// </summary>
        private RangeItem(string name, Period value)
        {
            this.Name = name;
            this.Value = value;
        }
    }
}
