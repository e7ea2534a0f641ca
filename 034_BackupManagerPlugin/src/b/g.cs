// The module's string table (element ids, CSS classes, localization keys), which the repository lacks: each getter gives
// its own name (the strings stay hidden).
namespace b
{
	/// <summary>
	/// All thirty getters are parameterless static methods whose bodies are nameof of themselves;
	/// no field or state backs them, so calls have no side effects and may run in any order.
	/// </summary>
	internal static class g
	{
		internal static string 쑼() => nameof(쑼);
		internal static string 쑽() => nameof(쑽);
		internal static string 쒀() => nameof(쒀);
		internal static string 쒄() => nameof(쒄);
		internal static string 쒍() => nameof(쒍);
		internal static string 쒎() => nameof(쒎);
		/// <summary>
		/// Names such as this one also appear in the program's other string tables, and because
		/// each returns only its own name, getters with the same name in different tables return
		/// equal strings.
		/// </summary>
		internal static string 쒏() => nameof(쒏);
		internal static string 쒓() => nameof(쒓);
		internal static string 쒡() => nameof(쒡);
		internal static string 쒣() => nameof(쒣);
		internal static string 쒥() => nameof(쒥);
		internal static string 쒦() => nameof(쒦);
		internal static string 쒨() => nameof(쒨);
		internal static string 쒪() => nameof(쒪);
		internal static string 쒬() => nameof(쒬);
		internal static string 쒮() => nameof(쒮);
		internal static string 쒽() => nameof(쒽);
		internal static string 쓃() => nameof(쓃);
		internal static string 쓆() => nameof(쓆);
		internal static string 쓈() => nameof(쓈);
		internal static string 쓓() => nameof(쓓);
		internal static string 쓔() => nameof(쓔);
		internal static string 쓛() => nameof(쓛);
		internal static string 쓟() => nameof(쓟);
		internal static string 쓥() => nameof(쓥);
		internal static string 쓨() => nameof(쓨);
		internal static string 쓫() => nameof(쓫);
		internal static string 쓱() => nameof(쓱);
		internal static string 쓲() => nameof(쓲);
		internal static string 쓸() => nameof(쓸);
	}
}
