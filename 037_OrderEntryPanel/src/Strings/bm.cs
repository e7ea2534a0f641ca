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

	internal static string 쒇쑽() => nameof(쒇쑽);

	internal static string 쒇쒀() => nameof(쒇쒀);

	internal static string 쒇쒃() => nameof(쒇쒃);

	internal static string 쒇쒍() => nameof(쒇쒍);

	internal static string 쒇쒏() => nameof(쒇쒏);

	internal static string 쒇쒝() => nameof(쒇쒝);

	internal static string 쒇쒣() => nameof(쒇쒣);

	internal static string 쒇쒥() => nameof(쒇쒥);

	internal static string 쒇쒰() => nameof(쒇쒰);

	internal static string 쒇쓁() => nameof(쒇쓁);

	internal static string 쒇쓅() => nameof(쒇쓅);

	internal static string 쒇쓈() => nameof(쒇쓈);

	internal static string 쒇쓛() => nameof(쒇쓛);

	internal static string 쒇쓬() => nameof(쒇쓬);

	internal static string 쒢() => nameof(쒢);

	internal static string 쓀쒬() => nameof(쓀쒬);

	internal static string 쓀쓪() => nameof(쓀쓪);

	internal static string 쓀쓹() => nameof(쓀쓹);

	internal static string 쓣() => nameof(쓣);

	internal static string 쓴쒒() => nameof(쓴쒒);

	internal static string 쓴쓫() => nameof(쓴쓫);

	internal static string 쓧() => nameof(쓧);

	internal static string 쓗() => nameof(쓗);

	internal static string 쒷() => nameof(쒷);

	internal static string 쓝() => nameof(쓝);
}
