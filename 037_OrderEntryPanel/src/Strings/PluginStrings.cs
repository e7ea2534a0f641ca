namespace OrderEntryPanel;

/// <summary>
/// Names that the order entry's screens use for rules, settings, elements and the sending source (own names).
/// </summary>
internal static class PluginStrings
{
	internal const string LocalClosePosition = nameof(LocalClosePosition);
	internal const string AllowClosePositionQuantity = nameof(AllowClosePositionQuantity);
	internal const string ShowConfirmations = nameof(ShowConfirmations);
	internal const string OrderEntryPanelModule = nameof(OrderEntryPanelModule);
}
