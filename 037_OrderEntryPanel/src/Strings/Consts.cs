/*
 * Constants that name the order entry's single-entry and bracket plug-ins, a convert-position
 * screen template, a product parameter and two custom properties, each holding its own identifier.
 */
namespace OrderEntryPanel;

/// <summary>
/// Folder, template and parameter names of the order entry's plug-ins (own names).
/// </summary>
internal static partial class Consts
{
	/// <summary>
	/// Because each value comes from nameof, renaming a constant also changes the folder, template
	/// or key that it names.
	/// </summary>
	internal const string SingleOrderEntryFolderName = nameof(SingleOrderEntryFolderName);
	internal const string SymphonyConvertPositionScreenTemplateName = nameof(SymphonyConvertPositionScreenTemplateName);
	internal const string ProductParamName = nameof(ProductParamName);
	internal const string SingleOrderEntryTemplateName = nameof(SingleOrderEntryTemplateName);
	internal const string CustomPropertyDownloadSupported = nameof(CustomPropertyDownloadSupported);
	internal const string CustomPropertyExportImportSupported = nameof(CustomPropertyExportImportSupported);
	internal const string SingleBracketFolderName = nameof(SingleBracketFolderName);
	internal const string SingleBracketTemplateName = nameof(SingleBracketTemplateName);
	internal const string SingleBracket = nameof(SingleBracket);
}
