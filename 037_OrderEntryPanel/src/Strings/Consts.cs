namespace OrderEntryPanel;

/// <summary>
/// Folder, template and parameter names of the order entry's plug-ins (own names).
/// </summary>
internal static partial class Consts
{
	internal const string SingleOrderEntryFolderName = nameof(SingleOrderEntryFolderName);
	internal const string SymphonyConvertPositionScreenTemplateName = nameof(SymphonyConvertPositionScreenTemplateName);
	internal const string ProductParamName = nameof(ProductParamName);
}
