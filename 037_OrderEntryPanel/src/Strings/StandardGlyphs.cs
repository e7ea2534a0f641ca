namespace OrderEntryPanel;

/// <summary>
/// Names of the glyphs that the order entry's table buttons show (own names).
/// </summary>
internal static class StandardGlyphs
{
	internal const string BIN = nameof(BIN);
}
