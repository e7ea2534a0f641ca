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
}
