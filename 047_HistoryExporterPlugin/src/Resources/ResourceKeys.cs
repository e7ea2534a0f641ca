// The module's string table (element ids, localization keys, parameter keys, CSV headers and formats), which the
// repository lacks: each getter gives its own name (the strings stay hidden).
namespace Resources
{
	/// <summary>
	/// Static getters that return their own identifiers through nameof, so each value is fixed at
	/// compile time and equals the getter's name. The one-character getters share their names, and
	/// so their returned text, with same-named getters in StringTable or h, such as 쑼, 쒆 and 쓳. The
	/// named getters return words such as BarHeader and Separator.
	/// </summary>
	internal static class ResourceKeys
	{
		/// <summary>
		/// BarHeader, LastHeader and TickHeader each return one word, so a header line built from
		/// one of them holds only that word.
		/// </summary>
		internal static string BarHeader() => nameof(BarHeader);
		internal static string LastHeader() => nameof(LastHeader);
		/// <summary>
		/// Fields joined as a + Separator() + b read "aSeparatorb": the separator is the whole
		/// word, not a single character.
		/// </summary>
		internal static string Separator() => nameof(Separator);
		internal static string TickHeader() => nameof(TickHeader);
		/// <summary>
		/// The two format getters return different names, so the left and right time formats never
		/// coincide.
		/// </summary>
		internal static string TimeLeftFormat() => nameof(TimeLeftFormat);
		internal static string TimeRightFormat() => nameof(TimeRightFormat);
		internal static string UnknownHistoryItem() => nameof(UnknownHistoryItem);
		/// <summary>
		/// UnsupportedTypePrefix() + name gives "UnsupportedTypePrefix" followed directly by that
		/// name, with no space between them.
		/// </summary>
		internal static string UnsupportedTypePrefix() => nameof(UnsupportedTypePrefix);
		/// <summary>
		/// From here on the getters' names are single characters. They are unique within this
		/// class, so no two of them return the same text.
		/// </summary>
		internal static string 쑼() => nameof(쑼);
		internal static string 쒅() => nameof(쒅);
		internal static string 쒆() => nameof(쒆);
		internal static string 쒈() => nameof(쒈);
		internal static string 쒋() => nameof(쒋);
		internal static string 쒍() => nameof(쒍);
		internal static string 쒎() => nameof(쒎);
		internal static string 쒕() => nameof(쒕);
		internal static string 쒖() => nameof(쒖);
		internal static string 쒚() => nameof(쒚);
		internal static string 쒛() => nameof(쒛);
		internal static string 쒡() => nameof(쒡);
		internal static string 쒣() => nameof(쒣);
		internal static string 쒧() => nameof(쒧);
		internal static string 쒨() => nameof(쒨);
		internal static string 쒪() => nameof(쒪);
		internal static string 쒫() => nameof(쒫);
		internal static string 쒬() => nameof(쒬);
		internal static string 쒭() => nameof(쒭);
		internal static string 쒱() => nameof(쒱);
		internal static string 쒴() => nameof(쒴);
		internal static string 쒶() => nameof(쒶);
		internal static string 쒸() => nameof(쒸);
		internal static string 쒺() => nameof(쒺);
		internal static string 쒼() => nameof(쒼);
		internal static string 쒽() => nameof(쒽);
		internal static string 쓂() => nameof(쓂);
		internal static string 쓃() => nameof(쓃);
		internal static string 쓄() => nameof(쓄);
		internal static string 쓆() => nameof(쓆);
		internal static string 쓇() => nameof(쓇);
		internal static string 쓊() => nameof(쓊);
		internal static string 쓌() => nameof(쓌);
		internal static string 쓐() => nameof(쓐);
		internal static string 쓓() => nameof(쓓);
		internal static string 쓔() => nameof(쓔);
		internal static string 쓙() => nameof(쓙);
		internal static string 쓚() => nameof(쓚);
		internal static string 쓞() => nameof(쓞);
		internal static string 쓟() => nameof(쓟);
		internal static string 쓠() => nameof(쓠);
		internal static string 쓣() => nameof(쓣);
		internal static string 쓥() => nameof(쓥);
		internal static string 쓨() => nameof(쓨);
		internal static string 쓩() => nameof(쓩);
		internal static string 쓫() => nameof(쓫);
		internal static string 쓭() => nameof(쓭);
		internal static string 쓰() => nameof(쓰);
		internal static string 쓱() => nameof(쓱);
		internal static string 쓲() => nameof(쓲);
		internal static string 쓳() => nameof(쓳);
		internal static string 쓶() => nameof(쓶);
	}
}
