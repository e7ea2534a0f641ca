namespace OrderEntryPanel;

/// <summary>
/// The module's hidden string getters that exist nowhere: each gives its own name (element ids, placeholders).
/// </summary>
internal static class Z
{
	internal static string 쒿(Language key) => nameof(쒿);

	internal static string 쑾(Language key) => nameof(쑾);

	internal static string 쓕(Language key) => nameof(쓕);

	internal static string 쓉(Language key) => nameof(쓉);

	internal static string 쒘(Language key) => nameof(쒘);

	internal static string 쒞(int index) => nameof(쒞);

	internal static string 叾() => nameof(叾);

	internal static string 啴() => nameof(啴);

	internal static string 啼() => nameof(啼);

	internal static string 삾() => nameof(삾);
}

/// <summary>
/// Keys of the bid/ask box's parts that <see cref="Z"/>'s getters are called with.
/// </summary>
internal enum Language
{
	BidAsk,
	Bid,
	Ask,
	Spread,
}
