// The module's names of its page elements, events, parameter keys, settings and localization keys, which the
// folder lacks: each gives its own name (DESIGN.md "Hidden strings"), so that they stay distinct and stable.
namespace QuoteBoardPanel
{
    /// <summary>
    /// Each member is const, so its text is compiled into the code that reads it; changing a value
    /// means rebuilding that code.
    /// </summary>
    internal static class RuntimeInfo
    {
        /// <summary>
        /// nameof makes each value its identifier, e.g. AddSymbol holds "AddSymbol", so renaming a
        /// member changes the text wherever it is used.
        /// </summary>
        internal const string AddSymbol = nameof(AddSymbol);
        internal const string ApplyButton = nameof(ApplyButton);
        /// <summary>
        /// Callback has the same text as loc.Callback in the price action plug-in; they are
        /// separate members whose values happen to match.
        /// </summary>
        internal const string Callback = nameof(Callback);
        internal const string CellId = nameof(CellId);
        internal const string CellSettings = nameof(CellSettings);
        /// <summary>
        /// The Cmd names and the Ctx names form groups only by prefix, and the prefix is part of
        /// each value.
        /// </summary>
        internal const string CmdOpenCellSetting = nameof(CmdOpenCellSetting);
        internal const string CmdOpenPlugin = nameof(CmdOpenPlugin);
        internal const string CmdOpenSymbolSelection = nameof(CmdOpenSymbolSelection);
        internal const string CtxApply = nameof(CtxApply);
        internal const string CtxDisplayOptions = nameof(CtxDisplayOptions);
        internal const string CtxEdit = nameof(CtxEdit);
        internal const string CtxPanelSettings = nameof(CtxPanelSettings);
        internal const string CtxRefresh = nameof(CtxRefresh);
        internal const string CtxRemove = nameof(CtxRemove);
        internal const string CtxSettings = nameof(CtxSettings);
        internal const string EmptyState = nameof(EmptyState);
        internal const string EmptyStateClass = nameof(EmptyStateClass);
        internal const string EmptyTableScript = nameof(EmptyTableScript);
        /// <summary>
        /// Font here is the text "Font", separate from the Font properties of the viewer and the
        /// binding manager.
        /// </summary>
        internal const string Font = nameof(Font);
        internal const string FontName = nameof(FontName);
        /// <summary>
        /// Help and Help2 differ only by the digit, and HelpButton and HelpTitle are further
        /// distinct values.
        /// </summary>
        internal const string Help = nameof(Help);
        internal const string Help2 = nameof(Help2);
        internal const string HelpButton = nameof(HelpButton);
        internal const string HelpTitle = nameof(HelpTitle);
        internal const string Hide = nameof(Hide);
        /// <summary>
        /// HtmlLivePrefix and HtmlPrefix are distinct values even though one name contains the
        /// other.
        /// </summary>
        internal const string HtmlLivePrefix = nameof(HtmlLivePrefix);
        internal const string HtmlPrefix = nameof(HtmlPrefix);
        internal const string HtmlWndUpdateOpen = nameof(HtmlWndUpdateOpen);
        /// <summary>
        /// The value is spelled exactly as the name stands; correcting the spelling would change
        /// the text.
        /// </summary>
        internal const string HtmlWndUpdateRemoveyLoadingList = nameof(HtmlWndUpdateRemoveyLoadingList);
        internal const string InstrumentDayRange = nameof(InstrumentDayRange);
        /// <summary>
        /// IsArrowVisible and IsArrowVisibleUI, and likewise MaxUpdatesPerCell and
        /// MaxUpdatesPerCellUI, differ only by the UI suffix and are separate keys.
        /// </summary>
        internal const string IsArrowVisible = nameof(IsArrowVisible);
        internal const string IsArrowVisibleUI = nameof(IsArrowVisibleUI);
        internal const string IsImmutable = nameof(IsImmutable);
        internal const string JsInvokeClose = nameof(JsInvokeClose);
        internal const string JsLoadedOrViewPortChanged = nameof(JsLoadedOrViewPortChanged);
        internal const string JsSymbolSeparator = nameof(JsSymbolSeparator);
        internal const string JsSymbolWrapper = nameof(JsSymbolWrapper);
        internal const string MaxUpdatesPerCell = nameof(MaxUpdatesPerCell);
        internal const string MaxUpdatesPerCellUI = nameof(MaxUpdatesPerCellUI);
        internal const string MsgChangeConnection = nameof(MsgChangeConnection);
        internal const string PanelPeriod = nameof(PanelPeriod);
        internal const string PanelSettings = nameof(PanelSettings);
        internal const string PanelSettingsPage = nameof(PanelSettingsPage);
        internal const string Persistable = nameof(Persistable);
        internal const string PluginName = nameof(PluginName);
        internal const string Position = nameof(Position);
        internal const string PriceLadder = nameof(PriceLadder);
        internal const string QBoardCellSettingPanel = nameof(QBoardCellSettingPanel);
        /// <summary>
        /// QboardHelp keeps its lower-case b, so its text does not equal a QBoard spelling.
        /// </summary>
        internal const string QboardHelp = nameof(QboardHelp);
        internal const string ReqExitBtnUI = nameof(ReqExitBtnUI);
        internal const string Settings = nameof(Settings);
        internal const string SettingsButton = nameof(SettingsButton);
        internal const string SettingsKey = nameof(SettingsKey);
        internal const string SettingsMenuKey = nameof(SettingsMenuKey);
        internal const string SettingsStyle = nameof(SettingsStyle);
        internal const string ShortName = nameof(ShortName);
        /// <summary>
        /// Symbol is a string here, not the platform's Symbol type; inside this class the name
        /// means this constant.
        /// </summary>
        internal const string Symbol = nameof(Symbol);
        internal const string TableDescription = nameof(TableDescription);
        internal const string TextColor = nameof(TextColor);
        internal const string Title = nameof(Title);
        internal const string Toolbar = nameof(Toolbar);
        internal const string ToolbarClass = nameof(ToolbarClass);
        internal const string UseCloseConfirmation = nameof(UseCloseConfirmation);
        internal const string WindowPalette = nameof(WindowPalette);
        internal const string WindowPosition = nameof(WindowPosition);
        internal const string WindowResized = nameof(WindowResized);
        internal const string WndActivated = nameof(WndActivated);
    }
}
