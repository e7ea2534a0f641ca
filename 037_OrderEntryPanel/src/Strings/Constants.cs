namespace OrderEntryPanel;

/// <summary>
/// Colours, binding names, element id suffixes and localization names of the order entry's views.
/// </summary>
internal static class Constants
{
    internal const string DEFAULT_UP_VALUE_COLOR = nameof(DEFAULT_UP_VALUE_COLOR);
    internal const string DEFAULT_DOWN_VALUE_COLOR = nameof(DEFAULT_DOWN_VALUE_COLOR);

    /// <summary>
    /// Names of the view controllers' and view models' properties that the views bind.
    /// </summary>
    internal static class Binding
    {
        internal const string CalculatedPnl = nameof(CalculatedPnl);
        internal const string CanPnlChange = nameof(CanPnlChange);
        internal const string Checked = nameof(Checked);
        internal const string CurrentPnl = nameof(CurrentPnl);
        internal const string CurrentValueGen = nameof(CurrentValueGen);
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
