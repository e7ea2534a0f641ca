// The module's string table that its obfuscated callers name (a.o), which the folder lacks: each getter gives its own
// name (DESIGN.md "Hidden strings"), so that the setting names, keys and plug-in names stay distinct and stable.
namespace a
{
    /// <summary>
    /// Every getter returns its own method name through nameof, so each string is distinct and
    /// fixed at compile time, and renaming a getter changes the text it returns. SimpleCell uses
    /// several of them as row labels.
    /// </summary>
    internal static class o
    {
        /// <summary>
        /// SimpleCell uses this as the label of the history close row, which it draws after the row
        /// chosen by source.
        /// </summary>
        internal static string 쑼() => nameof(쑼);
        internal static string 쑾() => nameof(쑾);
        internal static string 쒅() => nameof(쒅);
        internal static string 쒆() => nameof(쒆);
        internal static string 쒋() => nameof(쒋);
        internal static string 쒎() => nameof(쒎);
        internal static string 쒐() => nameof(쒐);
        internal static string 쒖() => nameof(쒖);
        internal static string 쒗() => nameof(쒗);
        internal static string 쒢() => nameof(쒢);
        internal static string 쒫() => nameof(쒫);
        internal static string 쒱() => nameof(쒱);
        internal static string 쒳() => nameof(쒳);
        internal static string 쒴() => nameof(쒴);
        internal static string 쒷() => nameof(쒷);
        internal static string 쒸() => nameof(쒸);
        internal static string 쒻() => nameof(쒻);
        internal static string 쒽() => nameof(쒽);
        internal static string 쓂() => nameof(쓂);
        internal static string 쓌() => nameof(쓌);
        internal static string 쓓() => nameof(쓓);
        internal static string 쓔() => nameof(쓔);
        internal static string 쓘() => nameof(쓘);
        internal static string 쓜() => nameof(쓜);
        internal static string 쓡() => nameof(쓡);
        /// <summary>
        /// DrawLabelValue appends this to every label before measuring it, so its width moves where
        /// the value starts.
        /// </summary>
        internal static string 쓧() => nameof(쓧);
        /// <summary>
        /// SimpleCell uses this as the label for both the live change row and the demo history
        /// change row.
        /// </summary>
        internal static string 쓨() => nameof(쓨);
        internal static string 쓩() => nameof(쓩);
        internal static string 쓪() => nameof(쓪);
        internal static string 쓫() => nameof(쓫);
        internal static string 쓭() => nameof(쓭);
        internal static string 쓳() => nameof(쓳);
        internal static string 쓵() => nameof(쓵);
        internal static string 쓶() => nameof(쓶);
        internal static string 쓷() => nameof(쓷);
    }
}
