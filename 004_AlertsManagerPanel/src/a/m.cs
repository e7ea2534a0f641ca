/*
 * Supplies a set of static string getters. Each returns the text of its own method name through
 * nameof, so every result is a compile-time constant and no two getters return the same string.
 */
namespace a
{
    /// <summary>
    /// The hidden strings that the alerts manager calls and the folder does not hold: each gives its own name.
    /// </summary>
    internal static class m
    {
        /// <summary>
        /// nameof yields the identifier exactly as written, so this call returns the one-character
        /// string "쑽", and each getter below does the same with its own name. These are methods
        /// rather than constants, so callers must invoke them and cannot use them in switch cases
        /// or attributes.
        /// </summary>
        internal static string 쑽() => nameof(쑽);
        internal static string 쑾() => nameof(쑾);
        internal static string 쒀() => nameof(쒀);
        internal static string 쒄() => nameof(쒄);
        internal static string 쒅() => nameof(쒅);
        internal static string 쒆() => nameof(쒆);
        internal static string 쒊() => nameof(쒊);
        internal static string 쒋() => nameof(쒋);
        internal static string 쒌() => nameof(쒌);
        internal static string 쒍() => nameof(쒍);
        internal static string 쒎() => nameof(쒎);
        internal static string 쒏() => nameof(쒏);
        internal static string 쒓() => nameof(쒓);
        internal static string 쒖() => nameof(쒖);
        internal static string 쒗() => nameof(쒗);
        internal static string 쒘() => nameof(쒘);
        internal static string 쒜() => nameof(쒜);
        internal static string 쒝() => nameof(쒝);
        internal static string 쒥() => nameof(쒥);
        internal static string 쒩() => nameof(쒩);
        internal static string 쒮() => nameof(쒮);
        internal static string 쒱() => nameof(쒱);
        internal static string 쒳() => nameof(쒳);
        internal static string 쒴() => nameof(쒴);
        internal static string 쒸() => nameof(쒸);
        internal static string 쒹() => nameof(쒹);
        internal static string 쒻() => nameof(쒻);
        internal static string 쒽() => nameof(쒽);
        internal static string 쒿() => nameof(쒿);
        internal static string 쓂() => nameof(쓂);
        internal static string 쓈() => nameof(쓈);
        internal static string 쓉() => nameof(쓉);
        internal static string 쓎() => nameof(쓎);
        internal static string 쓏() => nameof(쓏);
        internal static string 쓔() => nameof(쓔);
        internal static string 쓛() => nameof(쓛);
        internal static string 쓤() => nameof(쓤);
        internal static string 쓦() => nameof(쓦);
        internal static string 쓨() => nameof(쓨);
        internal static string 쓩() => nameof(쓩);
        internal static string 쓭() => nameof(쓭);
        internal static string 쓮() => nameof(쓮);
        internal static string 쓶() => nameof(쓶);
        /// <summary>
        /// Renaming any getter changes the string it returns. A value that was saved or compared
        /// using the earlier result then stops matching.
        /// </summary>
        internal static string 쓸() => nameof(쓸);
    }
}
