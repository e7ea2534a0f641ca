namespace OrderEntryPanel;

/// <summary>
/// Style classes that the order entry's screens put on their elements (own names).
/// </summary>
internal static class TPStyle
{
	internal const string ButtonClosePositionStyle = nameof(ButtonClosePositionStyle);
	internal const string ButtonModifyOrderStyle = nameof(ButtonModifyOrderStyle);
}
