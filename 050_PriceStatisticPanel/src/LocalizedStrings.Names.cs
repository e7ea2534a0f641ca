/*
 * Supplies panel string getters that each return their own name via nameof, so PanelTitle()
 * returns "PanelTitle".
 */
namespace Resources
{
    /// <summary>The panel's hidden strings that its table lacks (the getters its callers name): each returns its own name.</summary>
    internal partial class LocalizedStrings
    {
        /// <summary>
        /// nameof is resolved at compile time, so each value is a constant. Renaming a method also
        /// changes what it returns, and with it any setting or key stored under that text.
        /// </summary>
        internal static string AddMinusSymbolSettingName() => nameof(AddMinusSymbolSettingName);
        internal static string ChangeSymbolText() => nameof(ChangeSymbolText);
        /// <summary>
        /// Keys and setting names such as this one are only ever the method's name, so they stay
        /// distinct from one another and stable between runs.
        /// </summary>
        internal static string DatePickerParametersKey() => nameof(DatePickerParametersKey);
        internal static string DatePickerPluginName() => nameof(DatePickerPluginName);
        /// <summary>
        /// Separators return their names too: joining "a" and "b" with DateRangeSeparator() gives
        /// "aDateRangeSeparatorb".
        /// </summary>
        internal static string DateRangeSeparator() => nameof(DateRangeSeparator);
        internal static string DateRangeSettingName() => nameof(DateRangeSettingName);
        internal static string DisplayQuantityInLotsSettingName() => nameof(DisplayQuantityInLotsSettingName);
        internal static string ExpirationDateFormat() => nameof(ExpirationDateFormat);
        internal static string FilteredVolumeSettingName() => nameof(FilteredVolumeSettingName);
        internal static string FilteredVolumeText() => nameof(FilteredVolumeText);
        /// <summary>
        /// Each header has a Tick variant whose text differs only by the Tick suffix, so the two
        /// never compare equal.
        /// </summary>
        internal static string HeaderBuySellRatio() => nameof(HeaderBuySellRatio);
        internal static string HeaderBuySellRatioTick() => nameof(HeaderBuySellRatioTick);
        internal static string HeaderDeltaVolume() => nameof(HeaderDeltaVolume);
        internal static string HeaderDeltaVolumeTick() => nameof(HeaderDeltaVolumeTick);
        internal static string HeaderDepthVolume() => nameof(HeaderDepthVolume);
        internal static string HeaderDepthVolumeTick() => nameof(HeaderDepthVolumeTick);
        internal static string HeaderPercTotalVolume() => nameof(HeaderPercTotalVolume);
        internal static string HeaderPercTotalVolumeTick() => nameof(HeaderPercTotalVolumeTick);
        internal static string HeaderTotalBuyVolume() => nameof(HeaderTotalBuyVolume);
        internal static string HeaderTotalBuyVolumeTick() => nameof(HeaderTotalBuyVolumeTick);
        internal static string HeaderTotalSellVolume() => nameof(HeaderTotalSellVolume);
        internal static string HeaderTotalSellVolumeTick() => nameof(HeaderTotalSellVolumeTick);
        internal static string HeaderTotalVolume() => nameof(HeaderTotalVolume);
        internal static string HeaderTotalVolumeTick() => nameof(HeaderTotalVolumeTick);
        /// <summary>
        /// Returns the word "HelpUrl", not an address.
        /// </summary>
        internal static string HelpUrl() => nameof(HelpUrl);
        internal static string IsTableViewPluginKey() => nameof(IsTableViewPluginKey);
        /// <summary>
        /// Format getters such as this one hold no format items, so string.Format with them returns
        /// the name unchanged whatever arguments follow.
        /// </summary>
        internal static string LoadingMessageFormat() => nameof(LoadingMessageFormat);
        internal static string LoadingText() => nameof(LoadingText);
        internal static string NoDataGlyph() => nameof(NoDataGlyph);
        internal static string NoDataMessageFormat() => nameof(NoDataMessageFormat);
        internal static string NoDataText() => nameof(NoDataText);
        internal static string NoSymbolText() => nameof(NoSymbolText);
        internal static string PanelShortTitle() => nameof(PanelShortTitle);
        internal static string PanelTitle() => nameof(PanelTitle);
        internal static string PluginName() => nameof(PluginName);
        internal static string ProgressPercentFormat() => nameof(ProgressPercentFormat);
        /// <summary>
        /// Range names come back exactly as written, so RangeHour12() gives "RangeHour12"; nothing
        /// here turns them into durations.
        /// </summary>
        internal static string RangeDay1() => nameof(RangeDay1);
        internal static string RangeFifteenMinutes() => nameof(RangeFifteenMinutes);
        internal static string RangeHalfHour() => nameof(RangeHalfHour);
        internal static string RangeHour1() => nameof(RangeHour1);
        internal static string RangeHour12() => nameof(RangeHour12);
        internal static string RangeHour3() => nameof(RangeHour3);
        internal static string RangeHour6() => nameof(RangeHour6);
        internal static string RangeMonth1() => nameof(RangeMonth1);
        internal static string RangeWeek1() => nameof(RangeWeek1);
        /// <summary>
        /// Returns the string "ResourceManager", not a resource manager object.
        /// </summary>
        internal static string ResourceManager() => nameof(ResourceManager);
        internal static string RolloverNameSeparator() => nameof(RolloverNameSeparator);
        internal static string RolloverTextEnd() => nameof(RolloverTextEnd);
        internal static string SelectNextExpirationText() => nameof(SelectNextExpirationText);
        internal static string ToolBarName() => nameof(ToolBarName);
        internal static string WindowLocationParameter() => nameof(WindowLocationParameter);
    }
}
