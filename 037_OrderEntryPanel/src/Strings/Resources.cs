namespace OrderEntryPanel.Properties;

/// <summary>
/// The info row's template and how its label is localized.
/// </summary>
internal static class Resources
{
    internal const string InfoTemplateId = nameof(InfoTemplateId);
    internal const bool RealTimeLocalizationFlag = true;
}
