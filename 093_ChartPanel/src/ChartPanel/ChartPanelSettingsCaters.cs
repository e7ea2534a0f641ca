/*
 * Supplies the chart panel's settings names as compile-time string constants. Each is set by
 * nameof, so its value is exactly its identifier's text. Being const and internal, they can serve
 * as case labels or attribute arguments anywhere in the assembly. No member depends on another,
 * and there is no state or call order to keep.
 */
namespace ChartPanel
{
    /// <summary>
    /// The names of the chart panel's settings, named by its files and defined nowhere in the repo: each gives its own
    /// name, so that the settings keys stay distinct and stable.
    /// </summary>
    internal static class ChartPanelSettingsCaters
    {
        /// <summary>
        /// Because nameof yields the identifier text, renaming a constant also changes its value,
        /// so anything already keyed by the old text, such as a stored ChartGroup entry, would no
        /// longer match.
        /// </summary>
        internal const string ChartGroup = nameof(ChartGroup);
        internal const string EnableHotKeyTrading = nameof(EnableHotKeyTrading);
        internal const string EnabledKeyBoardTrading = nameof(EnabledKeyBoardTrading);
        internal const string ExtSettingGroup = nameof(ExtSettingGroup);
        internal const string ExtSettingID = nameof(ExtSettingID);
        internal const string ExtSettingVisible = nameof(ExtSettingVisible);
        internal const string FormattedValueProvider = nameof(FormattedValueProvider);
        internal const string HideEndBarAsk = nameof(HideEndBarAsk);
        internal const string HotKeyTradingSize = nameof(HotKeyTradingSize);
        internal const string MainExtPanelType = nameof(MainExtPanelType);
        internal const string OeInChart = nameof(OeInChart);
        internal const string OeQuantity = nameof(OeQuantity);
        internal const string OeTypeID = nameof(OeTypeID);
        internal const string OeTypeSettings = nameof(OeTypeSettings);
        /// <summary>
        /// The values are exactly "PosiitonColumn1" and "PosiitonColumn2", so code that looks them
        /// up should use these constants rather than a retyped name.
        /// </summary>
        internal const string PosiitonColumn1 = nameof(PosiitonColumn1);
        internal const string PosiitonColumn2 = nameof(PosiitonColumn2);
        internal const string PositionsPanelTradeWhileGlancing = nameof(PositionsPanelTradeWhileGlancing);
        internal const string QuickTradingSizeTextBox = nameof(QuickTradingSizeTextBox);
        internal const string ShowOeType = nameof(ShowOeType);
        internal const string ShowSideBar = nameof(ShowSideBar);
        internal const string ShowToolBar = nameof(ShowToolBar);
        internal const string ShowVABar = nameof(ShowVABar);
        internal const string SymbolDescriptionColor = nameof(SymbolDescriptionColor);
        internal const string SymbolDescriptionVisible = nameof(SymbolDescriptionVisible);
        /// <summary>
        /// TimeSalesID2 is its own identifier text, not something built from TimeSalesID, and only
        /// an exact comparison tells the two apart.
        /// </summary>
        internal const string TimeSalesID = nameof(TimeSalesID);
        internal const string TimeSalesID2 = nameof(TimeSalesID2);
        internal const string TimeSalesType = nameof(TimeSalesType);
        internal const string UseCloseConfirmation = nameof(UseCloseConfirmation);
    }
}
