/*
 * Offers static methods named by single Hangul characters, each returning that character through
 * nameof, so 쑾() yields "쑾". They hold no state and depend on no order of calls. Sharing a name
 * with a member of another class creates no link, because a call is resolved by its class, so
 * n.쓛() and a method of the same name elsewhere are separate.
 */
namespace a
{
    /// <summary>
    /// The panel's string getters that the folder lacks: each gives its own name (the encoded table behind them
    /// is not in the repo; Strings.StringTable is another table, matched to nothing).
    /// </summary>
    internal static class n
    {
        /// <summary>
        /// Each method is static and parameterless, so it is called on the class, as n.쒄(), with no
        /// instance. C# rejects a second method of the same name and signature in one class, which
        /// keeps every returned text here unique.
        /// </summary>
        internal static string 쑾() => nameof(쑾);
        internal static string 쒄() => nameof(쒄);
        internal static string 쒆() => nameof(쒆);
        internal static string 쒋() => nameof(쒋);
        internal static string 쒏() => nameof(쒏);
        internal static string 쒐() => nameof(쒐);
        internal static string 쒑() => nameof(쒑);
        internal static string 쒓() => nameof(쒓);
        internal static string 쒗() => nameof(쒗);
        internal static string 쒙() => nameof(쒙);
        internal static string 쒟() => nameof(쒟);
        internal static string 쒢() => nameof(쒢);
        internal static string 쒦() => nameof(쒦);
        internal static string 쒫() => nameof(쒫);
        internal static string 쒲() => nameof(쒲);
        internal static string 쒳() => nameof(쒳);
        internal static string 쒴() => nameof(쒴);
        internal static string 쒷() => nameof(쒷);
        internal static string 쒸() => nameof(쒸);
        internal static string 쒻() => nameof(쒻);
        internal static string 쓄() => nameof(쓄);
        internal static string 쓌() => nameof(쓌);
        internal static string 쓍() => nameof(쓍);
        internal static string 쓐() => nameof(쓐);
        internal static string 쓑() => nameof(쓑);
        internal static string 쓒() => nameof(쓒);
        internal static string 쓗() => nameof(쓗);
        internal static string 쓛() => nameof(쓛);
        internal static string 쓜() => nameof(쓜);
        internal static string 쓝() => nameof(쓝);
        internal static string 쓞() => nameof(쓞);
        internal static string 쓡() => nameof(쓡);
        internal static string 쓧() => nameof(쓧);
        internal static string 쓳() => nameof(쓳);
        internal static string 쓵() => nameof(쓵);
        internal static string 쓷() => nameof(쓷);
        internal static string 쓸() => nameof(쓸);
        /// <summary>
        /// 쓹() closes the list and, like the rest, returns the one-character string "쓹".
        /// </summary>
        internal static string 쓹() => nameof(쓹);
    }
}
