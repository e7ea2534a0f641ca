namespace a;

/// <summary>
/// The module's hidden string table a.bm, of which only the getters its callers name are here: each gives its own name.
/// </summary>
internal static class bm
{
	internal static string 쒵() => nameof(쒵);

	internal static string 쓢() => nameof(쓢);

	internal static string 쓀() => nameof(쓀);

	internal static string 쓴() => nameof(쓴);
}
