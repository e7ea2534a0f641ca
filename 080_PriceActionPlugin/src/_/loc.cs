/*
 * Gives the plug-in its string keys as constants and passes key and _ through to the platform's
 * localization. The class has the platform's loc name and sits in the plug-in's namespace, so code
 * there that writes loc binds to this class first. That is why it must offer both the constants
 * and the platform calls.
 */
namespace PriceActionPlugin
{
    /// <summary>
    /// The plug-in's element ids, plug-in names, parameter keys and texts (its own names: the class is not in the repo,
    /// DESIGN.md "Hidden strings"), beside the platform's localization, which the same files call by this class's name.
    /// </summary>
    internal static class loc
    {
        /// <summary>
        /// nameof yields the identifier's text, so AddInstruments holds "AddInstruments". Renaming
        /// a constant changes its value, and no two keys can match because identifiers in one class
        /// are unique.
        /// </summary>
        internal const string AddInstruments = nameof(AddInstruments);
        internal const string AddPattern = nameof(AddPattern);
        internal const string Callback = nameof(Callback);
        internal const string CancelOrder = nameof(CancelOrder);
        internal const string CancelOrders = nameof(CancelOrders);
        /// <summary>
        /// Collapse, CollapseId, CollapseJscript and CollapseMethodName share a start but are four
        /// separate values, as are IsCollapsed and its Id and Text partners.
        /// </summary>
        internal const string Collapse = nameof(Collapse);
        internal const string CollapseId = nameof(CollapseId);
        internal const string CollapseJscript = nameof(CollapseJscript);
        internal const string CollapseMethodName = nameof(CollapseMethodName);
        internal const string Error = nameof(Error);
        internal const string Help = nameof(Help);
        internal const string Hide = nameof(Hide);
        internal const string HistorySymbolSelect = nameof(HistorySymbolSelect);
        internal const string InputTable = nameof(InputTable);
        internal const string Instrument = nameof(Instrument);
        internal const string Instruments = nameof(Instruments);
        internal const string InstrumentsText = nameof(InstrumentsText);
        internal const string IsCollapsed = nameof(IsCollapsed);
        internal const string IsCollapsedId = nameof(IsCollapsedId);
        internal const string IsCollapsedText = nameof(IsCollapsedText);
        internal const string IsNotCollapsedText = nameof(IsNotCollapsedText);
        internal const string Pattern = nameof(Pattern);
        internal const string PatternSetup = nameof(PatternSetup);
        internal const string Patterns = nameof(Patterns);
        internal const string Position = nameof(Position);
        internal const string PriceActionContextMenu = nameof(PriceActionContextMenu);
        internal const string PromtTradingPanel = nameof(PromtTradingPanel);
        internal const string RemoveAllRows = nameof(RemoveAllRows);
        internal const string RowCounter = nameof(RowCounter);
        internal const string Run = nameof(Run);
        internal const string RunButtonTooltip = nameof(RunButtonTooltip);
        internal const string SelectionMode = nameof(SelectionMode);
        internal const string Setup = nameof(Setup);
        internal const string Show = nameof(Show);
        internal const string Stop = nameof(Stop);
        internal const string TradingMarker = nameof(TradingMarker);

        /// <summary>
        /// The full namespace is required here: a bare loc.key inside this class would bind to this
        /// very method and call itself without end.
        /// </summary>
        internal static string key(string key) => TradingPlatform.BusinessLayer.loc.key(key);

        /// <summary>
        /// Passes comment and caption through unchanged; they are null when the caller leaves them
        /// out.
        /// </summary>
        internal static string _(string key, string comment = null, string caption = null) => TradingPlatform.BusinessLayer.loc._(key, comment, caption);
    }
}
