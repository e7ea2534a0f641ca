/*
 * Static getters with one- and two-character identifiers, each returning its own identifier via
 * nameof, so every value is a compile-time constant and each call returns the same interned
 * string. Many of the names repeat those in Localization.StringTable and b.m, and a getter of the
 * same name in any of these classes returns equal text.
 */
namespace a
{
    /// <summary>
    /// The module's hidden strings (ids, names, texts). The table itself is not in the repo: each getter gives
    /// its own name.
    /// </summary>
    internal static class ai
    {
        /// <summary>
        /// 쑻 returns "쑻". Two getters in this class would return equal text only if their
        /// identifiers matched, and no two do, so every value here is distinct.
        /// </summary>
        internal static string 쑻() => nameof(쑻);

        internal static string 쑼() => nameof(쑼);

        internal static string 쑽() => nameof(쑽);

        internal static string 쑾() => nameof(쑾);

        internal static string 쒀() => nameof(쒀);

        internal static string 쒁() => nameof(쒁);

        internal static string 쒄() => nameof(쒄);

        /// <summary>
        /// 쒅 and several getters after it also appear in Localization.StringTable and return the
        /// same text there. Callers name the class, so the two never clash.
        /// </summary>
        internal static string 쒅() => nameof(쒅);

        internal static string 쒆() => nameof(쒆);

        internal static string 쒇() => nameof(쒇);

        internal static string 쒉() => nameof(쒉);

        internal static string 쒊() => nameof(쒊);

        internal static string 쒋() => nameof(쒋);

        internal static string 쒌() => nameof(쒌);

        internal static string 쒍() => nameof(쒍);

        internal static string 쒎() => nameof(쒎);

        internal static string 쒏() => nameof(쒏);

        internal static string 쒐() => nameof(쒐);

        internal static string 쒑() => nameof(쒑);

        internal static string 쒓() => nameof(쒓);

        internal static string 쒖() => nameof(쒖);

        internal static string 쒗() => nameof(쒗);

        internal static string 쒙() => nameof(쒙);

        /// <summary>
        /// 쒜 has no namesake in Localization.StringTable or b.m, so its text occurs only here.
        /// </summary>
        internal static string 쒜() => nameof(쒜);

        internal static string 쒟() => nameof(쒟);

        internal static string 쒢() => nameof(쒢);

        internal static string 쒤() => nameof(쒤);

        internal static string 쒥() => nameof(쒥);

        internal static string 쒦() => nameof(쒦);

        internal static string 쒨() => nameof(쒨);

        internal static string 쒫() => nameof(쒫);

        internal static string 쒬() => nameof(쒬);

        internal static string 쒮() => nameof(쒮);

        internal static string 쒱() => nameof(쒱);

        internal static string 쒲() => nameof(쒲);

        internal static string 쒳() => nameof(쒳);

        internal static string 쒴() => nameof(쒴);

        internal static string 쒵() => nameof(쒵);

        internal static string 쒷() => nameof(쒷);

        internal static string 쒸() => nameof(쒸);

        internal static string 쒹() => nameof(쒹);

        internal static string 쒻() => nameof(쒻);

        internal static string 쒽() => nameof(쒽);

        internal static string 쒿() => nameof(쒿);

        internal static string 쓀() => nameof(쓀);

        /// <summary>
        /// 쓀쒵 is a single identifier of two characters, a member separate from 쓀 and 쒵. It returns
        /// the two-character text and does not combine their results.
        /// </summary>
        internal static string 쓀쒵() => nameof(쓀쒵);

        internal static string 쓀쓢() => nameof(쓀쓢);

        internal static string 쓂() => nameof(쓂);

        internal static string 쓄() => nameof(쓄);

        internal static string 쓈() => nameof(쓈);

        internal static string 쓌() => nameof(쓌);

        internal static string 쓍() => nameof(쓍);

        internal static string 쓎() => nameof(쓎);

        internal static string 쓏() => nameof(쓏);

        internal static string 쓐() => nameof(쓐);

        internal static string 쓑() => nameof(쓑);

        internal static string 쓒() => nameof(쓒);

        internal static string 쓓() => nameof(쓓);

        internal static string 쓔() => nameof(쓔);

        internal static string 쓖() => nameof(쓖);

        internal static string 쓗() => nameof(쓗);

        internal static string 쓘() => nameof(쓘);

        internal static string 쓛() => nameof(쓛);

        internal static string 쓜() => nameof(쓜);

        internal static string 쓝() => nameof(쓝);

        internal static string 쓞() => nameof(쓞);

        internal static string 쓠() => nameof(쓠);

        internal static string 쓡() => nameof(쓡);

        /// <summary>
        /// 쓢 returns one character, and each getter below it that starts with 쓢 returns its full
        /// two-character name, so 쓢 is a prefix of all of them.
        /// </summary>
        internal static string 쓢() => nameof(쓢);

        /// <summary>
        /// 쓢쑻 differs from 쑻 only by its leading character, so a prefix test on 쓢 matches it while
        /// an equality test on 쑻 does not.
        /// </summary>
        internal static string 쓢쑻() => nameof(쓢쑻);

        internal static string 쓢쑼() => nameof(쓢쑼);

        internal static string 쓢쒁() => nameof(쓢쒁);

        internal static string 쓢쒇() => nameof(쓢쒇);

        internal static string 쓢쒎() => nameof(쓢쒎);

        internal static string 쓢쒒() => nameof(쓢쒒);

        internal static string 쓢쒖() => nameof(쓢쒖);

        internal static string 쓢쒞() => nameof(쓢쒞);

        internal static string 쓢쒡() => nameof(쓢쒡);

        internal static string 쓢쒨() => nameof(쓢쒨);

        internal static string 쓢쒪() => nameof(쓢쒪);

        internal static string 쓢쒬() => nameof(쓢쒬);

        internal static string 쓢쒽() => nameof(쓢쒽);

        /// <summary>
        /// 쓢쓀 and 쓀쓢 hold the same two characters in opposite order, so their texts differ.
        /// </summary>
        internal static string 쓢쓀() => nameof(쓢쓀);

        internal static string 쓢쓂() => nameof(쓢쓂);

        internal static string 쓢쓃() => nameof(쓢쓃);

        internal static string 쓢쓋() => nameof(쓢쓋);

        internal static string 쓢쓓() => nameof(쓢쓓);

        internal static string 쓢쓔() => nameof(쓢쓔);

        internal static string 쓢쓕() => nameof(쓢쓕);

        internal static string 쓢쓨() => nameof(쓢쓨);

        internal static string 쓢쓫() => nameof(쓢쓫);

        internal static string 쓢쓱() => nameof(쓢쓱);

        internal static string 쓢쓴() => nameof(쓢쓴);

        internal static string 쓢쓶() => nameof(쓢쓶);

        /// <summary>
        /// After the 쓢 group the getters return single characters again, as 쓤 does here.
        /// </summary>
        internal static string 쓤() => nameof(쓤);

        internal static string 쓧() => nameof(쓧);

        internal static string 쓨() => nameof(쓨);

        internal static string 쓩() => nameof(쓩);

        internal static string 쓪() => nameof(쓪);

        internal static string 쓫() => nameof(쓫);

        internal static string 쓭() => nameof(쓭);

        internal static string 쓮() => nameof(쓮);

        internal static string 쓯() => nameof(쓯);

        internal static string 쓳() => nameof(쓳);

        /// <summary>
        /// 쓴 also appears as the second character of 쓢쓴, yet the two getters return different
        /// texts.
        /// </summary>
        internal static string 쓴() => nameof(쓴);

        internal static string 쓵() => nameof(쓵);

        internal static string 쓶() => nameof(쓶);

        internal static string 쓷() => nameof(쓷);

        internal static string 쓸() => nameof(쓸);

        internal static string 쓹() => nameof(쓹);

        /// <summary>
        /// 쓺 appears in none of the other classes, and renaming it with a refactoring tool changes
        /// its returned text along with it.
        /// </summary>
        internal static string 쓺() => nameof(쓺);
    }
}
