namespace ACPanel.Model;

/// <summary>The platform's plug-ins that the performance panel opens, by their names.</summary>
internal enum DisplayType
{
    AccountEvents,
    ExportPreview,
}
