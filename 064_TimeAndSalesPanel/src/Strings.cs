/*
 * Supplies the panel's texts and keys. The first three are methods and the rest are properties, so
 * call sites differ: PanelTitle() versus CalculationType.
 */
namespace TimeAndSalesPanel
{
    /// <summary>
    /// The panel's texts and keys, by the names its code calls them. The panel's string table is not in the repo, so each
    /// gives its own name.
    /// </summary>
    internal static class Strings
    {
        internal static string PanelTitle() => nameof(PanelTitle);

        internal static string LocalizationGroup() => nameof(LocalizationGroup);

        internal static string AlertSettingsName() => nameof(AlertSettingsName);

        internal static string CalculationType => nameof(CalculationType);

        /// <summary>
        /// Shown as an error notification when the rules manager refuses an export for the current
        /// symbol.
        /// </summary>
        internal static string ExportLimitsExceeded => nameof(ExportLimitsExceeded);

        internal static string LoadingMessage => nameof(LoadingMessage);

        internal static string LoadingProgressMessage => nameof(LoadingProgressMessage);

        internal static string NoDataGlyph => nameof(NoDataGlyph);

        /// <summary>
        /// Names the plugin that the range button opens. Parameters and Params are the keys for its
        /// screen position and its picker settings.
        /// </summary>
        internal static string DatePickerPluginName => nameof(DatePickerPluginName);

        internal static string Parameters => nameof(Parameters);

        internal static string Params => nameof(Params);

        /// <summary>
        /// These serve as keys of the picker's preset-range dictionary. Equal keys would overwrite
        /// each other, so each must stay distinct.
        /// </summary>
        internal static string RangeHourlyRange => nameof(RangeHourlyRange);

        internal static string RangeTimeRange3Hours => nameof(RangeTimeRange3Hours);

        internal static string RangeHour6Range => nameof(RangeHour6Range);

        internal static string RangeHour12Range => nameof(RangeHour12Range);

        internal static string RangeDailyRange => nameof(RangeDailyRange);

        internal static string RangeWeekRange => nameof(RangeWeekRange);

        internal static string RangeMonthRange => nameof(RangeMonthRange);
    }
}
