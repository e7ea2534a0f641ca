/*
 * Holds string constants for the export screen's export and close buttons, check-all box and two
 * drop-downs.
 */
namespace ExportScreenControls
{
internal static class ElementIds
{
public const string ExportButton = "export";

public const string CloseButton = "close";

public const string CheckAllCheckBox = "checkAll";

public const string SeparatorDropDown = "separator";

public const string TimeZoneDropDown = "timezone";
}
}
