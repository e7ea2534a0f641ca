namespace OrderEntryPanel;

/// <summary>
/// Names of the order entry's plug-ins, their parameters and the application settings they read.
/// </summary>
internal static class Values
{
    internal const string OrderEntryFolder = nameof(OrderEntryFolder);
    internal const string ModifyPositionScreenName = nameof(ModifyPositionScreenName);
    internal const string ModifyPositionScreenTitle = nameof(ModifyPositionScreenTitle);
    internal const string ModifyPositionScreenTemplate = nameof(ModifyPositionScreenTemplate);
    internal const string PositionParamKey = nameof(PositionParamKey);
    internal const string DisplayQuantityInLots = nameof(DisplayQuantityInLots);
    internal const string MultipleBracketsScreen = nameof(MultipleBracketsScreen);
    internal const string MultipleOrderEntryPanelName = nameof(MultipleOrderEntryPanelName);
    internal const string MultipleOrderEntryPanelShortName = nameof(MultipleOrderEntryPanelShortName);
    internal const string PanelTitle = nameof(PanelTitle);
    internal const string Template = nameof(Template);
    internal const string HelpLink = nameof(HelpLink);
    internal const string NoWindowInJSonParameter = nameof(NoWindowInJSonParameter);
    internal const string NotifyAboutPossibleAutocloseParameter = nameof(NotifyAboutPossibleAutocloseParameter);
    internal const string SavedOrdersSettings = nameof(SavedOrdersSettings);
}
