namespace OrderEntryPanel;

/// <summary>
/// Colours, binding names, element id suffixes and localization names of the order entry's views.
/// </summary>
internal static class Constants
{
    internal const string DEFAULT_UP_VALUE_COLOR = nameof(DEFAULT_UP_VALUE_COLOR);
    internal const string DEFAULT_DOWN_VALUE_COLOR = nameof(DEFAULT_DOWN_VALUE_COLOR);

    // Names of the parameters that the order entry panel is opened with and hands the dialogs it opens, of its
    // settings menu's element and event, and of the dialog it opens (own names).
    internal const string ORDER_ENTRY_MODEL_PARAMETERS_KEY = nameof(ORDER_ENTRY_MODEL_PARAMETERS_KEY);
    internal const string DUPLICATED_ORDER_ENTRY_MODEL_PARAMETERS_KEY = nameof(DUPLICATED_ORDER_ENTRY_MODEL_PARAMETERS_KEY);
    internal const string RENAME_COMMAND_ID = nameof(RENAME_COMMAND_ID);
    internal const string REMOVE_COMMAND_ID = nameof(REMOVE_COMMAND_ID);
    internal const string DIALOG_WINDOW_TITLE = nameof(DIALOG_WINDOW_TITLE);
    internal const string DIALOG_WINDOW_ACCEPT_TEXT = nameof(DIALOG_WINDOW_ACCEPT_TEXT);
    internal const string TEMPLATE_NAMES_KEY = nameof(TEMPLATE_NAMES_KEY);
    internal const string LIMIT_ITEMS_KEY = nameof(LIMIT_ITEMS_KEY);
    internal const string LIMIT_ITEM_EXCEEDED_SHOW_MESSAGE_KEY = nameof(LIMIT_ITEM_EXCEEDED_SHOW_MESSAGE_KEY);
    internal const string AssociatedPluginFullName = nameof(AssociatedPluginFullName);
    internal const string ASSOCIATED_PLANEL_FULLCLASS_NAME = nameof(ASSOCIATED_PLANEL_FULLCLASS_NAME);
    internal const string DIALOG_TRIGGERS_SETTINGS = nameof(DIALOG_TRIGGERS_SETTINGS);
    internal const string CONTEXT_MENU = nameof(CONTEXT_MENU);
    internal const string DisplayQuantityInLotsSettings = Values.DisplayQuantityInLots;

    /// <summary>
    /// Names of the view controllers' and view models' properties that the views bind.
    /// </summary>
    internal static class Binding
    {
        internal const string CalculatedPnl = nameof(CalculatedPnl);
        internal const string CanPnlChange = nameof(CanPnlChange);
        internal const string Checked = nameof(Checked);
        internal const string CurrentPnl = nameof(CurrentPnl);
        // The bracket that the view shows is the controller's Bracket.
        internal const string CurrentValueGen = nameof(ViewControllers.Brackets.Single.BracketViewController.BracketViewController.Bracket);
        internal const string DecimalPlaces = nameof(DecimalPlaces);
        internal const string Enabled = nameof(Enabled);
        internal const string IsLabelVisible = nameof(IsLabelVisible);
        internal const string Label = nameof(Label);
        internal const string SelectedValue = nameof(SelectedValue);
        internal const string StyleClass = nameof(StyleClass);
        internal const string UsePnlOutput = nameof(UsePnlOutput);
        internal const string Value = nameof(Value);
        internal const string ValueProperty = nameof(ValueProperty);
        internal const string ValueStep = nameof(ValueStep);
        internal const string Visible = nameof(Visible);
    }

    /// <summary>
    /// Suffixes of a bracket's element ids.
    /// </summary>
    internal static class HtmlElement
    {
        internal const string CalculatedPnlCaptionNameSuffix = nameof(CalculatedPnlCaptionNameSuffix);
        internal const string CheckPnlNameSuffix = nameof(CheckPnlNameSuffix);
        internal const string CurrentPnlCaptionNameSuffix = nameof(CurrentPnlCaptionNameSuffix);
        internal const string EnableCheckNameSuffix = nameof(EnableCheckNameSuffix);
        internal const string ValueControllerNameSuffix = nameof(ValueControllerNameSuffix);
    }

    internal static class Localization
    {
        internal const string Context = nameof(Context);
        internal const string UsePnlTooltipPrefix = nameof(UsePnlTooltipPrefix);
    }
}
