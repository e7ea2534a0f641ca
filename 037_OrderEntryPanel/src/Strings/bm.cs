/*
 * A static table in namespace a whose parameterless getters each return their own identifier
 * through nameof; ClosePositionScreen.GetInfo reads 쒵, 쓢, 쓀 and 쓴 from it for the plug-in's name,
 * folder, title and template.
 */
namespace a;

/// <summary>
/// The module's hidden string table a.bm, of which only the getters its callers name are here: each gives its own name.
/// </summary>
internal static class bm
{
	internal static string 쒵() => nameof(쒵);

	internal static string 쓢() => nameof(쓢);

	/// <summary>
	/// ClosePositionScreen passes this getter's result through loc.key before storing it, so of the
	/// four getters it reads, only this one does not go into PluginInfo as it is.
	/// </summary>
	internal static string 쓀() => nameof(쓀);

	internal static string 쓴() => nameof(쓴);

	/// <summary>
	/// Two-character names start here; each returns both characters as one string, equal to the
	/// getter of its first character followed by the second, so 쒇쑽() equals 쒇() + 쑽().
	/// </summary>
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

	/// <summary>
	/// Single-character and two-character names are mixed in no sorted order, so a new getter can
	/// go anywhere; the class keeps no index or list of them.
	/// </summary>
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

	internal static string 쑻() => nameof(쑻);

	internal static string 쑽() => nameof(쑽);

	internal static string 쑾() => nameof(쑾);

	internal static string 쒀() => nameof(쒀);

	internal static string 쒁() => nameof(쒁);

	internal static string 쒄() => nameof(쒄);

	/// <summary>
	/// This 쒇 and the many getters whose names start with 쒇 return different strings, one being a
	/// prefix of the others, so a starts-with test on 쒇() would match them all.
	/// </summary>
	internal static string 쒇() => nameof(쒇);

	internal static string 쒇쑻() => nameof(쒇쑻);

	internal static string 쒇쑾() => nameof(쒇쑾);

	internal static string 쒇쒁() => nameof(쒇쒁);

	internal static string 쒇쒇() => nameof(쒇쒇);

	internal static string 쒇쒉() => nameof(쒇쒉);

	internal static string 쒇쒊() => nameof(쒇쒊);

	internal static string 쒇쒤() => nameof(쒇쒤);

	internal static string 쒇쒵() => nameof(쒇쒵);

	internal static string 쒇쒹() => nameof(쒇쒹);

	internal static string 쒇쓀() => nameof(쒇쓀);

	internal static string 쒇쓏() => nameof(쒇쓏);

	internal static string 쒇쓖() => nameof(쒇쓖);

	internal static string 쒇쓠() => nameof(쒇쓠);

	internal static string 쒇쓢() => nameof(쒇쓢);

	internal static string 쒇쓯() => nameof(쒇쓯);

	internal static string 쒇쓴() => nameof(쒇쓴);

	internal static string 쒇쓺() => nameof(쒇쓺);

	internal static string 쒈() => nameof(쒈);

	internal static string 쒉() => nameof(쒉);

	internal static string 쒊() => nameof(쒊);

	internal static string 쒌() => nameof(쒌);

	internal static string 쒍() => nameof(쒍);

	/// <summary>
	/// 쒏 is also a getter of Resources.StringTable and b.g; the three return equal strings although
	/// they are separate methods, so text taken from these tables cannot tell them apart.
	/// </summary>
	internal static string 쒏() => nameof(쒏);

	internal static string 쒓() => nameof(쒓);

	internal static string 쒚() => nameof(쒚);

	internal static string 쒜() => nameof(쒜);

	internal static string 쒤() => nameof(쒤);

	internal static string 쒥() => nameof(쒥);

	internal static string 쒦() => nameof(쒦);

	internal static string 쒮() => nameof(쒮);

	internal static string 쒹() => nameof(쒹);

	internal static string 쒿() => nameof(쒿);

	/// <summary>
	/// 쓀 and the 쓀-prefixed getters, like 쓢 and 쓴 with theirs, differ in length, so the 쓀() that
	/// ClosePositionScreen reads never equals any of these.
	/// </summary>
	internal static string 쓀쒃() => nameof(쓀쒃);

	internal static string 쓀쒆() => nameof(쓀쒆);

	internal static string 쓀쒋() => nameof(쓀쒋);

	internal static string 쓀쒕() => nameof(쓀쒕);

	internal static string 쓀쒵() => nameof(쓀쒵);

	internal static string 쓀쒼() => nameof(쓀쒼);

	internal static string 쓀쓁() => nameof(쓀쓁);

	internal static string 쓀쓇() => nameof(쓀쓇);

	internal static string 쓀쓉() => nameof(쓀쓉);

	internal static string 쓀쓕() => nameof(쓀쓕);

	internal static string 쓈() => nameof(쓈);

	internal static string 쓎() => nameof(쓎);

	internal static string 쓏() => nameof(쓏);

	internal static string 쓖() => nameof(쓖);

	internal static string 쓛() => nameof(쓛);

	internal static string 쓠() => nameof(쓠);

	internal static string 쓢쒟() => nameof(쓢쒟);

	internal static string 쓢쒿() => nameof(쓢쒿);

	internal static string 쓢쓍() => nameof(쓢쓍);

	internal static string 쓢쓗() => nameof(쓢쓗);

	internal static string 쓤() => nameof(쓤);

	internal static string 쓮() => nameof(쓮);

	internal static string 쓯() => nameof(쓯);

	/// <summary>
	/// The 쓴-prefixed getters form the largest group; ClosePositionScreen reads none of them and
	/// uses 쓴 alone.
	/// </summary>
	internal static string 쓴쑿() => nameof(쓴쑿);

	internal static string 쓴쒅() => nameof(쓴쒅);

	internal static string 쓴쒆() => nameof(쓴쒆);

	internal static string 쓴쒋() => nameof(쓴쒋);

	internal static string 쓴쒖() => nameof(쓴쒖);

	internal static string 쓴쒗() => nameof(쓴쒗);

	internal static string 쓴쒞() => nameof(쓴쒞);

	internal static string 쓴쒥() => nameof(쓴쒥);

	internal static string 쓴쒫() => nameof(쓴쒫);

	internal static string 쓴쒱() => nameof(쓴쒱);

	internal static string 쓴쒳() => nameof(쓴쒳);

	internal static string 쓴쒴() => nameof(쓴쒴);

	internal static string 쓴쒸() => nameof(쓴쒸);

	internal static string 쓴쒻() => nameof(쓴쒻);

	internal static string 쓴쓈() => nameof(쓴쓈);

	internal static string 쓴쓋() => nameof(쓴쓋);

	internal static string 쓴쓑() => nameof(쓴쓑);

	internal static string 쓴쓒() => nameof(쓴쓒);

	internal static string 쓴쓕() => nameof(쓴쓕);

	internal static string 쓴쓘() => nameof(쓴쓘);

	internal static string 쓴쓜() => nameof(쓴쓜);

	internal static string 쓴쓞() => nameof(쓴쓞);

	internal static string 쓴쓡() => nameof(쓴쓡);

	internal static string 쓴쓧() => nameof(쓴쓧);

	internal static string 쓴쓩() => nameof(쓴쓩);

	internal static string 쓴쓪() => nameof(쓴쓪);

	internal static string 쓴쓭() => nameof(쓴쓭);

	internal static string 쓴쓮() => nameof(쓴쓮);

	internal static string 쓴쓹() => nameof(쓴쓹);

	/// <summary>
	/// No getter allocates per call: the string comes from nameof as a constant, so repeated calls
	/// return the same interned instance.
	/// </summary>
	internal static string 쓸() => nameof(쓸);

	internal static string 쓺() => nameof(쓺);
}
