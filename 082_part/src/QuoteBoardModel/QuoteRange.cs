/*
 * Defines the fixed set of chart periods a quote item can use, from one second up to one month.
 * Each range pairs two display strings with a platform Period. The private constructor means
 * instances come only from the static fields, so code can compare ranges by reference and map a
 * Period back to its range with FromPeriod.
 */
namespace QuoteBoardModel
{
    using System.Linq;
    using Strings = a.t;

    internal class QuoteRange : 쒤쒾<TradingPlatform.BusinessLayer.Period>, System.IComparable
    {
        public string Name { get; private set; }
        public TradingPlatform.BusinessLayer.Period ValueType { get; private set; }
        public string ShortName { get; private set; }

        /// <summary>
        /// Static fields are set in the order they appear, so every range exists before GetAll or
        /// FromPeriod can be called. Name and ShortName come from loc.key, and the Period carries
        /// the length, here BasePeriod.Second with a count of 1.
        /// </summary>
        public static readonly QuoteRange Second1 = new(
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쑽()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쓈()),
            new TradingPlatform.BusinessLayer.Period
            (TradingPlatform.BusinessLayer.BasePeriod.Second, 1));

        public static readonly QuoteRange Second5 = new(
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쓛()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쓸()),
            new TradingPlatform.BusinessLayer.Period
            (TradingPlatform.BusinessLayer.BasePeriod.Second, 5));

        public static readonly QuoteRange Second15 = new(
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쒄()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쒓()),
            new TradingPlatform.BusinessLayer.Period
            (TradingPlatform.BusinessLayer.BasePeriod.Second, 15));

        public static readonly QuoteRange Second30 = new(
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쒦()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쓧()),
            new TradingPlatform.BusinessLayer.Period
            (TradingPlatform.BusinessLayer.BasePeriod.Second, 30));

        public static readonly QuoteRange Minute1 = new(
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쓗()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쒷()),
            new TradingPlatform.BusinessLayer.Period
            (TradingPlatform.BusinessLayer.BasePeriod.Minute, 1));

        public static readonly QuoteRange Minute4 = new(
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쓝()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쒙()),
            new TradingPlatform.BusinessLayer.Period
            (TradingPlatform.BusinessLayer.BasePeriod.Minute, 4));

        public static readonly QuoteRange Hour1 = new(
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쓍()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쓞()),
            new TradingPlatform.BusinessLayer.Period
            (TradingPlatform.BusinessLayer.BasePeriod.Hour, 1));

        public static readonly QuoteRange Day1 = new(
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쓐()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쓄()),
            new TradingPlatform.BusinessLayer.Period
            (TradingPlatform.BusinessLayer.BasePeriod.Day, 1));

        public static readonly QuoteRange Week1 = new(
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쒲()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쒟()),
            new TradingPlatform.BusinessLayer.Period
            (TradingPlatform.BusinessLayer.BasePeriod.Week, 1));

        public static readonly QuoteRange Month1 = new(
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쒫()),
            TradingPlatform.BusinessLayer.loc.key(Strings.쓢쓳()),
            new TradingPlatform.BusinessLayer.Period
            (TradingPlatform.BusinessLayer.BasePeriod.Month, 1));

        /// <summary>
        /// Private, so the ten static fields are the only instances outside this class.
        /// </summary>
        private QuoteRange(string name, string shortName, TradingPlatform.BusinessLayer.Period value)
        {
            Name = name;
            ShortName = shortName;
            ValueType = value;
        }

        /// <summary>
        /// Builds a new list on each call, ordered from the shortest period to the longest, so
        /// callers can change the list without touching the shared ranges.
        /// </summary>
        internal static System.Collections.Generic.IList<QuoteRange> GetAll()
        {
            return new System.Collections.Generic.List<QuoteRange>()
            {
                Second1,
                Second5,
                Second15,
                Second30,
                Minute1,
                Minute4,
                Hour1,
                Day1,
                Week1,
                Month1,
            };
        }

        /// <summary>
        /// Returns 1 when obj is not a QuoteRange or has a different Name. When the names match, it
        /// compares the other range's Period with this one; for example, Hour1 compared with itself
        /// gives 0 because the periods are equal.
        /// </summary>
        public int CompareTo(object obj) => obj is QuoteRange other &&
                                        other.Name == Name
                                    ? other.ValueType.CompareTo(ValueType)
                                    : 1;

        /// <summary>
        /// Matches on Period.CompareTo returning 0, so Period(Minute, 4) maps to Minute4. A period
        /// not in the list, such as two minutes, makes First throw InvalidOperationException.
        /// </summary>
        internal static QuoteRange FromPeriod(TradingPlatform.BusinessLayer.Period period)
        {
            return GetAll().First(range => range.ValueType.CompareTo(period) == 0);
        }
    }
}
