/*
 * StringsRenderersChart is a separate partial class from Strings, so its members only need names
 * unique among its own parts; Width here, for instance, does not clash with any other class's
 * Width. Each property returns its own identifier via nameof, a compile-time constant equal to the
 * member name.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The chart renderers' texts and setting names that the folder names and lacks: each gives its own name (the
    /// resources they stood for are not here).
    /// </summary>
    internal static partial class StringsRenderersChart
    {
        /// <summary>
        /// ChartAreaRange returns "ChartAreaRange". All members here are read-only static
        /// properties with no backing field, so reading one touches no state and none can be set.
        /// </summary>
        internal static string ChartAreaRange => nameof(ChartAreaRange);
        internal static string ClusterProfileStyles => nameof(ClusterProfileStyles);
        internal static string DateByLocalCurrentTimeZone => nameof(DateByLocalCurrentTimeZone);
        internal static string DeltaProfileColor => nameof(DeltaProfileColor);
        internal static string Field => nameof(Field);
        internal static string Font => nameof(Font);
        internal static string FromTime => nameof(FromTime);
        internal static string IndicatorBack => nameof(IndicatorBack);
        internal static string IndicatorFont => nameof(IndicatorFont);
        internal static string LabelPosition => nameof(LabelPosition);
        internal static string MaxBack => nameof(MaxBack);
        internal static string MaxFont => nameof(MaxFont);
        internal static string Negative => nameof(Negative);
        internal static string NegativeColor => nameof(NegativeColor);
        internal static string NegativeColorDown => nameof(NegativeColorDown);
        internal static string PercentValueArea => nameof(PercentValueArea);
        /// <summary>
        /// The Period properties each return their own name; for example, Period15Min gives
        /// "Period15Min". The number and unit in the name are part of the text only and carry no
        /// duration value.
        /// </summary>
        internal static string Period15Min => nameof(Period15Min);
        internal static string Period1Day => nameof(Period1Day);
        internal static string Period1DayBefore => nameof(Period1DayBefore);
        internal static string Period1Hour => nameof(Period1Hour);
        internal static string Period1Month => nameof(Period1Month);
        internal static string Period1MonthBefore => nameof(Period1MonthBefore);
        internal static string Period1Week => nameof(Period1Week);
        internal static string Period1WeekBefore => nameof(Period1WeekBefore);
        internal static string Period30Min => nameof(Period30Min);
        internal static string Positive => nameof(Positive);
        internal static string PositiveColor => nameof(PositiveColor);
        internal static string PositiveColorUp => nameof(PositiveColorUp);
        internal static string ShowType => nameof(ShowType);
        internal static string To => nameof(To);
        internal static string ToTime => nameof(ToTime);
        internal static string TradeColor => nameof(TradeColor);
        internal static string TradesCountCenterStyle => nameof(TradesCountCenterStyle);
        internal static string TradesCountStyle => nameof(TradesCountStyle);
        internal static string TypeStandardVolumeProfile => nameof(TypeStandardVolumeProfile);
        internal static string ValueArea => nameof(ValueArea);
        internal static string VolumeProfileColor => nameof(VolumeProfileColor);
        internal static string VolumeProfileStyle => nameof(VolumeProfileStyle);
        /// <summary>
        /// Width and WidthPersent are separate members with separate texts, "Width" and
        /// "WidthPersent". The returned text follows the identifier letter for letter, so renaming
        /// either changes it.
        /// </summary>
        internal static string Width => nameof(Width);
        internal static string WidthPersent => nameof(WidthPersent);
    }
}
