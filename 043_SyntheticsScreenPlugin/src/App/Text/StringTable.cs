/*
 * Supplies the module's table of texts as parameterless static methods, each returning its own
 * identifier through nameof, so each call yields a fixed single-character string equal to the
 * method's name. The class holds no state and is internal, so only this assembly calls it. The
 * order of the methods has no effect at run time.
 */
namespace App.Text
{
    /// <summary>
    /// The module's string table; its encoded data is not in the repo, so each getter gives its own name (DESIGN.md "Hidden strings").
    /// </summary>
    internal static class StringTable
    {
        /// <summary>
        /// Each method's result is decided at compile time, and renaming a method changes the
        /// string every call site receives. Since all names here differ, no two methods return the
        /// same text.
        /// </summary>
        internal static string 쑻() => nameof(쑻);
        internal static string 쑽() => nameof(쑽);
        internal static string 쑾() => nameof(쑾);
        internal static string 쒀() => nameof(쒀);
        internal static string 쒁() => nameof(쒁);
        internal static string 쒄() => nameof(쒄);
        internal static string 쒇() => nameof(쒇);
        internal static string 쒈() => nameof(쒈);
        internal static string 쒉() => nameof(쒉);
        internal static string 쒊() => nameof(쒊);
        internal static string 쒌() => nameof(쒌);
        internal static string 쒍() => nameof(쒍);
        internal static string 쒏() => nameof(쒏);
        internal static string 쒓() => nameof(쒓);
        internal static string 쒙() => nameof(쒙);
        internal static string 쒚() => nameof(쒚);
        internal static string 쒛() => nameof(쒛);
        internal static string 쒜() => nameof(쒜);
        internal static string 쒟() => nameof(쒟);
        internal static string 쒢() => nameof(쒢);
        internal static string 쒤() => nameof(쒤);
        internal static string 쒥() => nameof(쒥);
        internal static string 쒦() => nameof(쒦);
        internal static string 쒧() => nameof(쒧);
        internal static string 쒭() => nameof(쒭);
        internal static string 쒮() => nameof(쒮);
        internal static string 쒲() => nameof(쒲);
        internal static string 쒵() => nameof(쒵);
        internal static string 쒶() => nameof(쒶);
        internal static string 쒷() => nameof(쒷);
        internal static string 쒹() => nameof(쒹);
        internal static string 쒻() => nameof(쒻);
        internal static string 쒼() => nameof(쒼);
        /// <summary>
        /// Methods are bound by name at compile time, so adding an entry means adding a new,
        /// uniquely named method here; a name already present is a compile error.
        /// </summary>
        internal static string 쒿() => nameof(쒿);
        internal static string 쓀() => nameof(쓀);
        internal static string 쓄() => nameof(쓄);
        internal static string 쓇() => nameof(쓇);
        internal static string 쓈() => nameof(쓈);
        internal static string 쓊() => nameof(쓊);
        internal static string 쓌() => nameof(쓌);
        internal static string 쓍() => nameof(쓍);
        internal static string 쓎() => nameof(쓎);
        internal static string 쓏() => nameof(쓏);
        internal static string 쓐() => nameof(쓐);
        internal static string 쓑() => nameof(쓑);
        internal static string 쓒() => nameof(쓒);
        internal static string 쓖() => nameof(쓖);
        internal static string 쓗() => nameof(쓗);
        internal static string 쓘() => nameof(쓘);
        internal static string 쓚() => nameof(쓚);
        internal static string 쓛() => nameof(쓛);
        internal static string 쓝() => nameof(쓝);
        internal static string 쓞() => nameof(쓞);
        internal static string 쓠() => nameof(쓠);
        internal static string 쓡() => nameof(쓡);
        internal static string 쓢() => nameof(쓢);
        internal static string 쓣() => nameof(쓣);
        internal static string 쓤() => nameof(쓤);
        internal static string 쓧() => nameof(쓧);
        internal static string 쓪() => nameof(쓪);
        internal static string 쓮() => nameof(쓮);
        internal static string 쓯() => nameof(쓯);
        internal static string 쓰() => nameof(쓰);
        internal static string 쓴() => nameof(쓴);
        internal static string 쓸() => nameof(쓸);
        internal static string 쓹() => nameof(쓹);
        /// <summary>
        /// The last entry works like the rest: the call allocates nothing and cannot fail, whatever
        /// the caller does with the returned one-character text.
        /// </summary>
        internal static string 쓺() => nameof(쓺);
    }
}
