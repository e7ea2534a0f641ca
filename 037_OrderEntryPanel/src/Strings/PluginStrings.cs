/*
 * Constants for the order entry's rule, setting, element and module names, each set by nameof to
 * its own identifier.
 */
namespace OrderEntryPanel;

/// <summary>
/// Names that the order entry's screens use for rules, settings, elements and the sending source (own names).
/// </summary>
internal static class PluginStrings
{
	/// <summary>
	/// Values are unique within the class, and renaming a constant changes the string it stands
	/// for; Expiration is a prefix of ExpirationDate, so a starts-with test on one also matches the
	/// other.
	/// </summary>
	internal const string LocalClosePosition = nameof(LocalClosePosition);
	internal const string AllowClosePositionQuantity = nameof(AllowClosePositionQuantity);
	internal const string ShowConfirmations = nameof(ShowConfirmations);
	internal const string OrderEntryPanelModule = nameof(OrderEntryPanelModule);
	internal const string ModifyOrderType = nameof(ModifyOrderType);
	internal const string AllowModifyOrderType = nameof(AllowModifyOrderType);
	internal const string AllowModifyTimeInForce = nameof(AllowModifyTimeInForce);
	internal const string AllowModifyExpirationDate = nameof(AllowModifyExpirationDate);
	internal const string Expiration = nameof(Expiration);
	internal const string ExpirationDate = nameof(ExpirationDate);
	internal const string Tag = nameof(Tag);
	internal const string Comment = nameof(Comment);
	internal const string OrdersPanelDomain = nameof(OrdersPanelDomain);
}
