/*
 * Turns one bar of the chart's Series, chosen by InfoWindowData.BarIndex, into one line of
 * info-window text, with one InfoWindowItemBase subclass per line kind. Each subclass supplies a
 * long and a short localized name through loc.key and overrides GetText. Every GetText calls
 * InfoWindowItemHelper.HasNoBar and returns base.GetText when the index has no bar. Values are
 * read with Series.GetValue(barIndex, column) and formatted through Symbol,
 * InfoWindowItemHelper.FormatPrice or context.FormattedValueProvider. Four items also implement
 * Internal.ISortableHeaderItem, which gives them a HeaderSortIndex and a DrawLabel flag, and
 * several start hidden by clearing Visible in their constructor.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow.Items
{
    #region Bar Number

    /// <summary>
    /// Shows BarIndex unchanged, counted from the left. BarNumberRightInfoItem gives the same bar
    /// counted from the right.
    /// </summary>
    internal class BarIndexInfoItem : InfoWindowItemBase, Internal.ISortableHeaderItem
    {
        protected override string LongName => loc.key(g.pe.쑾쓔());
        protected override string ShortName => loc.key(g.pe.쑾쓓());

        /// <summary>
        /// Header sort key 20, the largest of the four header items in this file (Date 0, Time 5,
        /// BarNumberRight 10).
        /// </summary>
        public int HeaderSortIndex => 20;
        public bool DrawLabel => true;

        public BarIndexInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
            // Starts hidden. The base class's Visible flag is cleared before the item is first
            // shown.
            Visible = false;
        }

        protected override string GetText(InfoWindowData infoWindowData)
        {
            // HasNoBar is checked before BarIndex is formatted, so an index outside the series
            // gets the base text rather than a number.
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);
            return infoWindowData.BarIndex.ToString();
        }
    }
    #endregion

    #region HistogramLow

    /// <summary>
    /// Reads column 9 and shows it as a price only when it is strictly positive.
    /// </summary>
    class HistogramLowInfoItem : InfoWindowItemBase
    {
        public HistogramLowInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
        }

        protected override string LongName => loc.key(g.pe.쑻쓨());
        protected override string ShortName => loc.key(g.pe.쒿쓬());

        protected override string GetText(InfoWindowData infoWindowData)
        {
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);

            double value = Series.GetValue(infoWindowData.BarIndex, 9);

            // The negated comparison sends NaN here as well as zero and negatives, because NaN > 0
            // is false.
            if (!(value > 0))
                return g.pe.쒁쒲();

            // Formats through Symbol.FormatPrice directly, without the Series and model that
            // InfoWindowItemHelper.FormatPrice receives in the Open, High, Low and Close items.
            return Symbol.FormatPrice(value);
        }
    }

    #endregion

    #region BarNumberRight

    /// <summary>
    /// Numbers bars from the right end of the series, with the last bar as 0.
    /// </summary>
    class BarNumberRightInfoItem : InfoWindowItemBase, Internal.ISortableHeaderItem
    {
        protected override string LongName => loc.key(g.pe.쓯쒀());
        protected override string ShortName => loc.key(g.pe.쒿쒰());

        public int HeaderSortIndex => 10;
        public bool DrawLabel => true;

        public BarNumberRightInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
        }

        protected override string GetText(InfoWindowData infoWindowData)
        {
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);
            // With Count 100, BarIndex 99 gives 0 and BarIndex 0 gives 99.
            return (Series.Count - 1 - infoWindowData.BarIndex).ToString();
        }
    }

    #endregion

    #region HistogramHigh

    /// <summary>
    /// Same as HistogramLowInfoItem, but reads column 7.
    /// </summary>
    class HistogramHighInfoItem : InfoWindowItemBase
    {
        public HistogramHighInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
        }

        protected override string LongName => loc.key(g.pe.쑻쒽());
        protected override string ShortName => loc.key(g.pe.쒿쒰());

        protected override string GetText(InfoWindowData infoWindowData)
        {
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);

            // Zero, negative and NaN values fall to the fixed string below, as in the low item.
            double value = Series.GetValue(infoWindowData.BarIndex, 7);

            if (!(value > 0))
                return g.pe.쒁쒲();

            return Symbol.FormatPrice(value);
        }
    }

    #endregion

    #region ChangePercent

    /// <summary>
    /// Percent change between the column-3 values of this bar and the previous bar.
    /// </summary>
    class ChangePercentInfoItem : InfoWindowItemBase
    {
        public ChangePercentInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
        }

        protected override string LongName => loc.key(g.pe.쒁쒌());
        protected override string ShortName => loc.key(g.pe.쑾쓫());

        protected override string GetText(InfoWindowData infoWindowData)
        {
            // The previous index is checked too, so both bars must pass HasNoBar before either
            // value is read.
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series) || InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex - 1, Series))
                return base.GetText(infoWindowData);

            double previousClose = Series.GetValue(infoWindowData.BarIndex - 1, 3);
            double currentClose = Series.GetValue(infoWindowData.BarIndex, 3);

            // In Log mode the stored values go through logDataConverter.Revert first, so the
            // percentage is taken on reverted values and not on the stored log values.
            if (Series.settings.DataType == ChartCashItemSeriesDataType.Log)
            {
                previousClose = Series.settings.logDataConverter.Revert(previousClose);
                currentClose = Series.settings.logDataConverter.Revert(currentClose);
            }

            // Dividing by the absolute previous value keeps the sign matched to the direction of
            // the move. For example, 50 to 51 gives 2 and 50 to 49 gives -2. This is computed
            // before the zero check, so a zero previous value yields Infinity or NaN here, which
            // is then discarded.
            double diffPercentage = Math.Round((currentClose - previousClose) / Math.Abs(previousClose) * 100, 2);

            // A zero previous value gets the fixed string instead of the computed percentage.
            if (previousClose != 0)
            {
                return diffPercentage.ToString(g.pe.쑾쑼());
            }
            else
            {
                return g.pe.쒁쒲();
            }
        }
    }

    #endregion

    #region Close

    /// <summary>
    /// Reads column 3, the same column ChangePercentInfoItem uses, and formats it through the
    /// helper with the Series, Symbol and chart model.
    /// </summary>
    class CloseInfoItem : InfoWindowItemBase
    {
        public CloseInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
        }

        protected override string LongName => loc.key(g.pe.쓀쓩());
        protected override string ShortName => loc.key(g.pe.쓀쑼());

        protected override string GetText(InfoWindowData infoWindowData)
        {
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);
            return InfoWindowItemHelper.FormatPrice(Series.GetValue(infoWindowData.BarIndex,
                    3),
                Series, Symbol, context.Model);
        }
    }
    #endregion

    #region Date

    /// <summary>
    /// Date of the bar, with header sort key 0 and no label drawn.
    /// </summary>
    class DateInfoItem : InfoWindowItemBase, Internal.ISortableHeaderItem
    {

        protected override string LongName => loc.key(g.pe.쑾쓤());
        protected override string ShortName => loc.key(g.pe.쒿쓁());

        public int HeaderSortIndex => 0;
        public bool DrawLabel => false;

        public DateInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
        }

        protected override string GetText(InfoWindowData infoWindowData)
        {
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);

            long dt1 = 0, dt2 = 0;
            // GetTime fills two tick values. Only dt1 is used below.
            Series.GetTime(infoWindowData.BarIndex, ref dt1, ref dt2);

            // The period is nullable because CashItem may be null.
            var period = Series.CashItem?.historicalData.Aggregation.GetPeriod;
            DateTime utcTime = new DateTime(dt1, DateTimeKind.Utc);

            // A null period makes this lifted comparison false, so it takes the time-zone path.
            // Bars of a day or longer get their date from context.GetCorrectDateForDailyBar
            // instead of a time-zone shift.
            if (period >= Period.DAY1)
                return Core.Instance.TimeUtils.GetFormatedDate(context.GetCorrectDateForDailyBar(utcTime));

            // Intraday bars: the UTC time is converted to the model's CurrentTimeZone before the
            // date is formatted.
            DateTime dateTime = Core.Instance.TimeUtils.ConvertFromUTCToTimeZone(utcTime,
                context.Model.CurrentTimeZone);

            return Core.Instance.TimeUtils.GetFormatedDate(dateTime);
        }
    }

    #endregion

    #region Value

    /// <summary>
    /// Reads column 20 and formats it with a fixed numeric format string, not as a price.
    /// </summary>
    class ValueInfoItem : InfoWindowItemBase
    {
        protected override string ShortName => loc.key(g.pe.쑾쒬());
        protected override string LongName => loc.key(g.pe.쑾쒨());

        public ValueInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
        }

        protected override string GetText(InfoWindowData infoWindowData)
        {
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);

            double value = Series.GetValue(infoWindowData.BarIndex, 20);
            // Values that IsNanOrDefault rejects show the fixed string.
            if (value.IsNanOrDefault())
                return g.pe.쒁쒲();

            return value.ToString(g.pe.쑾쓱());
        }
    }

    #endregion

    #region High

    /// <summary>
    /// Reads column 1 through the helper price formatter.
    /// </summary>
    class HighInfoItem : InfoWindowItemBase
    {
        public HighInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
        }

        protected override string LongName => loc.key(g.pe.쒁쓮());
        protected override string ShortName => loc.key(g.pe.쑻쒥());

        protected override string GetText(InfoWindowData infoWindowData)
        {
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);

            return InfoWindowItemHelper.FormatPrice(Series.GetValue(infoWindowData.BarIndex,
                    1),
                Series, Symbol, context.Model);
        }
    }

    #endregion

    #region Range

    /// <summary>
    /// Hidden by default. It shows column 1 minus column 2 as a price.
    /// </summary>
    class RangeInfoItem : InfoWindowItemBase
    {
        public RangeInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
            Visible = false;
        }

        /// <summary>
        /// Both names are built by joining fixed strings with the localized names also used by the
        /// High and Low items.
        /// </summary>
        protected override string ShortName => g.pe.쑾쓃() + loc.key(g.pe.쑻쒥()) + g.pe.쒹쒇() + loc.key(g.pe.쑾쒡());
        protected override string LongName => g.pe.쑾쓃() + loc.key(g.pe.쒁쓮()) + g.pe.쒹쒇() + loc.key(g.pe.쒁쑾());

        protected override string GetText(InfoWindowData infoWindowData)
        {
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);

            double high = Series.GetValue(infoWindowData.BarIndex, 1);
            double low = Series.GetValue(infoWindowData.BarIndex, 2);

            Symbol symbol = context.Model.Symbol;
            // The difference is snapped to CurrentSymbolTickSize before formatting. The model's
            // Symbol is used here, not the item's Symbol property. For example, 10.50 - 10.00 with
            // tick 0.25 gives 0.50.
            var diff = symbol.RoundPriceToTickSize(high - low, context.Model.CurrentSymbolTickSize);

            return symbol.FormatPrice(diff);
        }
    }

    #endregion

    #region RangePercent

    /// <summary>
    /// Hidden by default. It shows the high-low spread as a percentage of the low.
    /// </summary>
    class RangePercentInfoItem : InfoWindowItemBase
    {
        public RangePercentInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
            Visible = false;
        }

        protected override string ShortName => g.pe.쑾쓃() + loc.key(g.pe.쑻쒥()) + g.pe.쒹쒇() + loc.key(g.pe.쑾쒡()) + g.pe.쑾쒪();
        protected override string LongName => g.pe.쑾쓃() + loc.key(g.pe.쒁쓮()) + g.pe.쒹쒇() + loc.key(g.pe.쒁쑾()) + g.pe.쑾쒪();

        protected override string GetText(InfoWindowData infoWindowData)
        {
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);

            double high = Series.GetValue(infoWindowData.BarIndex, 1);
            double low = Series.GetValue(infoWindowData.BarIndex, 2);
            // Rounded to 2 decimals and formatted with the current culture. For example, high 105
            // and low 100 gives 5. With a low of 0 the double division gives Infinity, or NaN when
            // the high is also 0, which is formatted as is.
            return Math.Round((high - low) * 100 / low, 2).ToString(System.Globalization.CultureInfo.CurrentCulture);
        }
    }

    #endregion

    #region RangeTicks

    /// <summary>
    /// Hidden by default. It shows the high-low spread as a tick count.
    /// </summary>
    class RangeTicksInfoItem : InfoWindowItemBase
    {
        public RangeTicksInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
            Visible = false;
        }

        protected override string ShortName => g.pe.쑾쓃() + loc.key(g.pe.쑻쒥()) + g.pe.쒹쒇() + loc.key(g.pe.쑾쒡()) + g.pe.쑾쓟();
        protected override string LongName => g.pe.쑾쓃() + loc.key(g.pe.쒁쓮()) + g.pe.쒹쒇() + loc.key(g.pe.쒁쑾()) + g.pe.쑾쒣();

        protected override string GetText(InfoWindowData infoWindowData)
        {
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);

            double high = Series.GetValue(infoWindowData.BarIndex, 1);
            double low = Series.GetValue(infoWindowData.BarIndex, 2);

            Symbol symbol = context.Model.Symbol;
            // CalculateTicks takes low first and high second. The result is formatted with
            // FormatOffset, not FormatPrice.
            return symbol.FormatOffset(symbol.CalculateTicks(low, high));
        }
    }

    #endregion

    #region HighLow

    /// <summary>
    /// Hidden by default. It shows both extremes in one line.
    /// </summary>
    class HighLowInfoItem : InfoWindowItemBase
    {
        public HighLowInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
            Visible = false;
        }

        protected override string ShortName => loc.key(g.pe.쑻쒥()) + g.pe.쒹쒇() + loc.key(g.pe.쑾쒡());
        protected override string LongName => loc.key(g.pe.쒁쓮()) + g.pe.쒹쒇() + loc.key(g.pe.쒁쑾()) + g.pe.쑾쓆();

        protected override string GetText(InfoWindowData infoWindowData)
        {
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);

            double high = Series.GetValue(infoWindowData.BarIndex, 1);
            double low = Series.GetValue(infoWindowData.BarIndex, 2);

            Symbol symbol = context.Model.Symbol;

            // The separator is the same fixed string placed between the two parts of the item's
            // names.
            return symbol.FormatPrice(high) + g.pe.쒹쒇() + symbol.FormatPrice(low);
        }
    }

    #endregion

    #region ClusterLow

    /// <summary>
    /// Reads column 11. Unlike the histogram items, a zero or NaN value is still passed to
    /// FormatPrice.
    /// </summary>
    class ClusterLowInfoItem : InfoWindowItemBase
    {
        public ClusterLowInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
        }

        protected override string LongName => loc.key(g.pe.쑻쒎());
        protected override string ShortName => loc.key(g.pe.쑾쒡());

        protected override string GetText(InfoWindowData infoWindowData)
        {
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);
            double value = Series.GetValue(infoWindowData.BarIndex, 11);
            return Symbol.FormatPrice(value);
        }
    }

    #endregion

    #region Low

    /// <summary>
    /// Reads column 2 through the helper price formatter.
    /// </summary>
    class LowInfoItem : InfoWindowItemBase
    {
        public LowInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
        }

        protected override string LongName => loc.key(g.pe.쒁쑾());
        protected override string ShortName => loc.key(g.pe.쑾쒡());

        protected override string GetText(InfoWindowData infoWindowData)
        {
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);

            return InfoWindowItemHelper.FormatPrice(Series.GetValue(infoWindowData.BarIndex,
                    2),
                Series, Symbol, context.Model);
        }
    }

    #endregion

    #region Delta

    /// <summary>
    /// Reads column 18 and formats it as a quantity.
    /// </summary>
    class DeltaInfoItem : InfoWindowItemBase
    {
        public DeltaInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
        }

        protected override string LongName => loc.key(g.pe.쓀쒄());
        protected override string ShortName => loc.key(g.pe.쑾쓲());

        protected override string GetText(InfoWindowData infoWindowData)
        {
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);

            double value = Series.GetValue(infoWindowData.BarIndex, 18);

            // Values that IsNanOrDefault rejects show the fixed string instead of a quantity.
            if (value.IsNanOrDefault())
                return g.pe.쒁쒲();

            // The last argument is a fixed false, where TicksNumberInfoItem passes
            // Chart.DisplayQuantityInLots.
            return context.FormattedValueProvider.FormatQuantity(value, Symbol, false);
        }
    }

    #endregion

    #region Open

    /// <summary>
    /// Reads column 0 through the helper price formatter.
    /// </summary>
    class OpenInfoItem : InfoWindowItemBase
    {
        public OpenInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
        }

        protected override string LongName => loc.key(g.pe.쓀쒱());
        protected override string ShortName => loc.key(g.pe.쓀쓫());

        protected override string GetText(InfoWindowData infoWindowData)
        {
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);

            return InfoWindowItemHelper.FormatPrice(Series.GetValue(infoWindowData.BarIndex,
                    0),
                Series, Symbol, context.Model);
        }
    }

    #endregion

    #region TickCount

    /// <summary>
    /// Reads column 21, with a forced zero for futures on range bars.
    /// </summary>
    class TickCountInfoItem : InfoWindowItemBase
    {
        protected override string LongName => loc.key(g.pe.쒁쒥());
        protected override string ShortName => loc.key(g.pe.쑾쓥());

        public TickCountInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
        }

        protected override string GetText(InfoWindowData infoWindowData)
        {
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);
            double value = Series.GetValue(infoWindowData.BarIndex, 21);

            // The as-cast yields null for any other aggregation, which turns the override below
            // off.
            HistoryAggregationRangeBars? rangeAggregation = context.Model.Aggregation as HistoryAggregationRangeBars;

            // The value is read first and then overwritten, so futures on range-bar aggregation
            // always show a formatted zero.
            if (context.Instrument.SymbolType == SymbolType.Futures && rangeAggregation is not null)
                value = 0;

            return context.FormattedValueProvider.FormatValue(value);
        }
    }

    #endregion

    #region Volume

    /// <summary>
    /// Reads column 13. It is the only item here that uses IsAbbreviate.
    /// </summary>
    class VolumeInfoItem : InfoWindowItemBase
    {
        public VolumeInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
        }

        protected override string LongName => loc.key(g.pe.쓢쒞());
        protected override string ShortName => loc.key(g.pe.쑾쒺());

        protected override string GetText(InfoWindowData infoWindowData)
        {
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);
            // IsAbbreviate is passed straight to the Format extension along with 0.
            return Series.GetValue(infoWindowData.BarIndex,
                13).Format(0, infoWindowData.IsAbbreviate);
        }
    }

    #endregion

    #region Time

    /// <summary>
    /// Time of the bar, with header sort key 5 and no label drawn.
    /// </summary>
    class TimeInfoItem : InfoWindowItemBase, Internal.ISortableHeaderItem
    {
        public TimeInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
        }

        protected override string LongName => loc.key(g.pe.쓢쓧());
        protected override string ShortName => loc.key(g.pe.쒅());

        public int HeaderSortIndex => 5;
        public bool DrawLabel => false;

        protected override string GetText(InfoWindowData infoWindowData)
        {
            // The model's aggregation is checked before HasNoBar. Week and month time aggregations
            // therefore show the fixed string even for an index with no bar. A non-time
            // aggregation gives null, which matches neither.
            var period = context.Model.Aggregation as HistoryAggregationTime;

            if (period?.Period.BasePeriod is BasePeriod.Week or BasePeriod.Month)
                return g.pe.쒁쒲();

            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);

            var cashPeriod = Series.CashItem?.historicalData.Aggregation.GetPeriod;

            // The pattern reads as "is (Day or Year)". A series period that is present, is not
            // TICK1 and has a Day or Year base period shows the fixed string. A null period skips
            // this check.
            if (cashPeriod.HasValue && cashPeriod != Period.TICK1 && cashPeriod.Value.BasePeriod is BasePeriod.Day or BasePeriod.Year)
                return g.pe.쒁쒲();

            long dt1 = 0, dt2 = 0;
            Series.GetTime(infoWindowData.BarIndex, ref dt1, ref dt2);
            // The dt1 ticks are treated as UTC, shifted to the model's CurrentTimeZone and
            // formatted as a long time.
            return Core.Instance.TimeUtils.GetFormatedLongTime(
                Core.Instance.TimeUtils.ConvertFromUTCToTimeZone(new DateTime(dt1),
                    context.Model.CurrentTimeZone));
        }
    }

    #endregion

    #region TicksNumber

    /// <summary>
    /// Reads column 12, with the same futures-on-range-bars zero override as TickCountInfoItem.
    /// </summary>
    class TicksNumberInfoItem : InfoWindowItemBase
    {
        public TicksNumberInfoItem(PresentationLayer.Renderers.Chart.Chart chart) : base(chart)
        {
        }

        protected override string LongName => loc.key(g.pe.쓢쓝());
        protected override string ShortName => loc.key(g.pe.쒿쓕());

        protected override string GetText(InfoWindowData infoWindowData)
        {
            if (InfoWindowItemHelper.HasNoBar(infoWindowData.BarIndex, Series)) return base.GetText(infoWindowData);
            double value = Series.GetValue(infoWindowData.BarIndex, 12);

            HistoryAggregationRangeBars? rangeAggregation = context.Model.Aggregation as HistoryAggregationRangeBars;

            // As in TickCountInfoItem, the value read from the series is replaced by 0 when the
            // symbol is a futures contract and the aggregation is range bars.
            if (context.Instrument.SymbolType == SymbolType.Futures && rangeAggregation is not null)
                value = 0;

            // Formatted as a quantity using the static Chart.DisplayQuantityInLots setting.
            return context.FormattedValueProvider.FormatQuantity(value, Symbol, PresentationLayer.Renderers.Chart.Chart.DisplayQuantityInLots);
        }
    }

    #endregion
}
