/*
 * Static getters, each returning its own identifier through nameof, so every call gives the same
 * constant text and no state is involved.
 */
namespace b
{
    /// <summary>The pattern's and the views' string getters; their table is not in the repo, so each gives its own name (DESIGN.md "Hidden strings").</summary>
    internal static class m
    {
        /// <summary>
        /// 쑼 and 쑽 return the same text as the getters of those names in a.ai, because the value is
        /// the identifier, not the class.
        /// </summary>
        internal static string 쑼() => nameof(쑼);
        internal static string 쑽() => nameof(쑽);
        internal static string 쒀() => nameof(쒀);
        /// <summary>
        /// 쒃 has no namesake in a.ai or Localization.StringTable, so its text occurs only in this
        /// class.
        /// </summary>
        internal static string 쒃() => nameof(쒃);
        internal static string 쒄() => nameof(쒄);
        internal static string 쒍() => nameof(쒍);
        internal static string 쒎() => nameof(쒎);
        internal static string 쒓() => nameof(쒓);
        internal static string 쒔() => nameof(쒔);
        internal static string 쒕() => nameof(쒕);
        internal static string 쒛() => nameof(쒛);
        internal static string 쒡() => nameof(쒡);
        internal static string 쒢() => nameof(쒢);
        internal static string 쒣() => nameof(쒣);
        internal static string 쒦() => nameof(쒦);
        internal static string 쒧() => nameof(쒧);
        internal static string 쒨() => nameof(쒨);
        internal static string 쒪() => nameof(쒪);
        internal static string 쒬() => nameof(쒬);
        /// <summary>
        /// 쒶 likewise appears only here.
        /// </summary>
        internal static string 쒶() => nameof(쒶);
        internal static string 쒺() => nameof(쒺);
        internal static string 쒾() => nameof(쒾);
        internal static string 쓃() => nameof(쓃);
        internal static string 쓅() => nameof(쓅);
        internal static string 쓈() => nameof(쓈);
        internal static string 쓓() => nameof(쓓);
        internal static string 쓔() => nameof(쓔);
        internal static string 쓙() => nameof(쓙);
        internal static string 쓚() => nameof(쓚);
        internal static string 쓛() => nameof(쓛);
        internal static string 쓟() => nameof(쓟);
        internal static string 쓥() => nameof(쓥);
        internal static string 쓧() => nameof(쓧);
        internal static string 쓫() => nameof(쓫);
        /// <summary>
        /// 쓰 returns "쓰"; it is a separate member from 쓱 and 쓲 below, each with its own
        /// one-character text.
        /// </summary>
        internal static string 쓰() => nameof(쓰);
        internal static string 쓱() => nameof(쓱);
        internal static string 쓲() => nameof(쓲);
        internal static string 쓷() => nameof(쓷);
        /// <summary>
        /// 쓸 shares its name with a getter in a.ai, so both calls give the same string, and
        /// renaming either one changes only that member's text.
        /// </summary>
        internal static string 쓸() => nameof(쓸);
    }
}
