// The cell settings screen's names (page elements, parameter keys, localization keys), which the folder lacks: each
// gives its own name (DESIGN.md "Hidden strings"); the keys that the panel hands the screen are the panel's own.
namespace QuoteBoardPanel
{
    internal static class QBoardLocalize
    {
        internal const string BarStyleTitle = nameof(BarStyleTitle);
        internal const string Button_Cancel = nameof(Button_Cancel);
        internal const string Button_Submit = nameof(Button_Submit);
        internal const string CancelText = nameof(CancelText);
        internal const string CellSetting = RuntimeInfo.QBoardCellSettingPanel;
        internal const string LocalizationGroup = nameof(LocalizationGroup);
        internal const string Range = nameof(Range);
        internal const string SettingApply = RuntimeInfo.Callback;
        internal const string Style = nameof(Style);
        internal const string Symbol = nameof(Symbol);
        internal const string SymbolControlCell = nameof(SymbolControlCell);
        internal const string TemplateName = nameof(TemplateName);
        internal const string TextColor = nameof(TextColor);
        internal const string TextColorTitle = nameof(TextColorTitle);
        internal const string TextControlCell = nameof(TextControlCell);
        internal const string TitleContent = nameof(TitleContent);
        internal const string TitleContentText = nameof(TitleContentText);
        internal const string TitleRange = nameof(TitleRange);
        internal const string TitleRangeText = nameof(TitleRangeText);
        internal const string TitleSource = nameof(TitleSource);
        internal const string TitleSourceText = nameof(TitleSourceText);
        internal const string TitleStyle = nameof(TitleStyle);
        internal const string TitleStyleText = nameof(TitleStyleText);
    }

    internal static class QuoteBoardSettingPanel
    {
        /// <summary>The screen's name, by which the panel opens it.</summary>
        internal const string TemplateName = RuntimeInfo.CmdOpenCellSetting;
        internal const string PluginName = nameof(PluginName);
    }
}
