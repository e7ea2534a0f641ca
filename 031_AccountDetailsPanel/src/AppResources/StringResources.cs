/*
 * Supplies strings through parameterless static methods, each returning the method's own name. The
 * class is static and not partial, so every member it has is declared here and no other file can
 * add one.
 */
namespace AppResources
{
    /// <summary>
    /// The module's string table. Its encoded data isn't in the repo: each getter gives its own name, so that keys, ids
    /// and names stay distinct and stable.
    /// </summary>
    internal static class StringResources
    {
        /// <summary>
        /// Each result is a compile-time literal, so repeated calls return equal strings and the
        /// same interned instance.
        /// </summary>
        internal static string 쑽() => nameof(쑽);

        internal static string 쒄() => nameof(쒄);

        internal static string 쒐() => nameof(쒐);

        internal static string 쒑() => nameof(쒑);

        internal static string 쒓() => nameof(쒓);

        internal static string 쒙() => nameof(쒙);

        internal static string 쒟() => nameof(쒟);

        internal static string 쒢() => nameof(쒢);

        internal static string 쒦() => nameof(쒦);

        internal static string 쒫() => nameof(쒫);

        internal static string 쒲() => nameof(쒲);

        internal static string 쒷() => nameof(쒷);

        internal static string 쒿() => nameof(쒿);

        internal static string 쓄() => nameof(쓄);

        internal static string 쓈() => nameof(쓈);

        /// <summary>
        /// Neighbouring names differ by a single character, so a mistyped call can still compile
        /// and quietly return another getter's string.
        /// </summary>
        internal static string 쓌() => nameof(쓌);

        internal static string 쓍() => nameof(쓍);

        internal static string 쓎() => nameof(쓎);

        internal static string 쓐() => nameof(쓐);

        internal static string 쓑() => nameof(쓑);

        internal static string 쓒() => nameof(쓒);

        internal static string 쓗() => nameof(쓗);

        internal static string 쓛() => nameof(쓛);

        internal static string 쓝() => nameof(쓝);

        internal static string 쓞() => nameof(쓞);

        internal static string 쓡() => nameof(쓡);

        internal static string 쓧() => nameof(쓧);

        internal static string 쓪() => nameof(쓪);

        internal static string 쓳() => nameof(쓳);

        internal static string 쓵() => nameof(쓵);

        internal static string 쓷() => nameof(쓷);

        internal static string 쓸() => nameof(쓸);

        /// <summary>
        /// No getter reads or writes state, so all of them can be called from any thread and in any
        /// order.
        /// </summary>
        internal static string 쓹() => nameof(쓹);
    }
}
