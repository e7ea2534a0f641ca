using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace QuoteBoardPanel
{
    /// <summary>
    /// A choice that drop-downs and settings show by its name and that stands for a value; two are the same choice when
    /// their names are.
    /// </summary>
    internal abstract class NamedValue<TValue> : INamedValueType<TValue>
    {
        protected NamedValue(string name, TValue valueType)
        {
            Name = name;
            ValueType = valueType;
        }

        public string Name { get; }

        public TValue ValueType { get; }

        public int CompareTo(object obj) => obj is NamedValue<TValue> other ? string.CompareOrdinal(Name, other.Name) : 1;

        public override string ToString() => Name;
    }

    /// <summary>
    /// The time a cell covers (its value) and the bars it shows over it.
    /// </summary>
    internal sealed class QBoardPeriod : NamedValue<Period>
    {
        public static readonly QBoardPeriod Day = new QBoardPeriod(nameof(Day), Period.DAY1, Period.HOUR1);
        public static readonly QBoardPeriod Week = new QBoardPeriod(nameof(Week), Period.WEEK1, Period.DAY1);
        public static readonly QBoardPeriod Month = new QBoardPeriod(nameof(Month), Period.MONTH1, Period.DAY1);

        private QBoardPeriod(string name, Period range, Period barPeriod) : base(name, range) => BarPeriod = barPeriod;

        public Period BarPeriod { get; }

        public static IEnumerable<QBoardPeriod> PeriodsForMenu() => new[] { Day, Week, Month };

        public static IEnumerable<QBoardPeriod> GetAll() => PeriodsForMenu();

        public static QBoardPeriod FromPeriod(Period period) => PeriodsForMenu().FirstOrDefault(p => p.ValueType.Equals(period));
    }

    internal enum BarStyleType
    {
        Candle,
        Line,
    }

    /// <summary>
    /// How a cell draws its bars.
    /// </summary>
    internal sealed class QBoardCellStyle : NamedValue<BarStyleType>
    {
        public static readonly QBoardCellStyle Candles = new QBoardCellStyle(nameof(Candles), BarStyleType.Candle);
        public static readonly QBoardCellStyle Line = new QBoardCellStyle(nameof(Line), BarStyleType.Line);

        private QBoardCellStyle(string name, BarStyleType type) : base(name, type)
        {
        }

        public static IEnumerable<QBoardCellStyle> GetAll() => new[] { Candles, Line };

        /// <summary>The style of that name, or null.</summary>
        public static QBoardCellStyle Create(string name) => GetAll().FirstOrDefault(s => s.Name == name);
    }
}
