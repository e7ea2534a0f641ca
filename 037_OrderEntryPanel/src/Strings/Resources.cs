namespace OrderEntryPanel.Properties;

/// <summary>
/// The info row's template and how its label is localized.
/// </summary>
internal static class Resources
{
    internal const string InfoTemplateId = nameof(InfoTemplateId);
    internal const bool RealTimeLocalizationFlag = true;

    // The quick buttons' templates, and the SL/TP button's texts and the parameters it opens its popup with (own names).
    internal const string QuickButtonsTemplateId = nameof(QuickButtonsTemplateId);
    internal const string QuickButtonsRowTemplateId = nameof(QuickButtonsRowTemplateId);
    internal const string QuickButtonTemplateId = nameof(QuickButtonTemplateId);
    internal const string WidgetItemTemplatePostfix = nameof(WidgetItemTemplatePostfix);
    internal const string TaskManagerPopupName = nameof(TaskManagerPopupName);
    internal const string Point = nameof(Point);
    internal const string Behavior = nameof(Behavior);
    internal const string BracketButton = nameof(BracketButton);
    internal const string AddName = nameof(AddName);
    internal const string TextLabel = nameof(TextLabel);
    internal const string QuestionMark = nameof(QuestionMark);
}
