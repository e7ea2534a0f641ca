namespace OrderEntryPanel;

/// <summary>
/// Texts and names of the order entry's plug-ins (own names).
/// </summary>
internal static partial class Texts
{
	internal const string SymphonyConvertPositionScreenTitle = nameof(SymphonyConvertPositionScreenTitle);
	internal const string SymphonyConvertQuestionScreenTitle = nameof(SymphonyConvertQuestionScreenTitle);
	internal const string ConvertQuestion_Title = nameof(ConvertQuestion_Title);
	internal const string ConvertQuestion_Titles = nameof(ConvertQuestion_Titles);
	internal const string SingleOrderEntryTitle = nameof(SingleOrderEntryTitle);
	internal const string OrderEntryScreenKey = nameof(OrderEntryScreenKey);
	internal const string ShortName = nameof(ShortName);
	internal const string SingleOrder_HelpURL = nameof(SingleOrder_HelpURL);
	internal const string Style = nameof(Style);
	internal const string LocalOrdersAppliedSetting = nameof(LocalOrdersAppliedSetting);
	internal const string DefaultTemplateSetting = nameof(DefaultTemplateSetting);
	// The SL/TP popup is opened by the name that its button (BracketButtonViewController) opens it with.
	internal const string SingleBracketsTitle = Properties.Resources.TaskManagerPopupName;
}
