/*
 * Supplies a set of strings, one per method, and each method returns its own identifier. nameof is
 * resolved at compile time, so every call returns a fixed literal and nothing is looked up at run
 * time. The methods are listed in ascending character order, which has no effect on what they
 * return.
 */
namespace a
{
    /// <summary>
    /// The hidden strings that the notification center calls and the folder does not hold: each gives its own name.
    /// </summary>
    internal static class j
    {
        /// <summary>
        /// Every value equals its method name exactly, so renaming a method changes the string its
        /// callers receive. No two of these parameterless methods can return the same text.
        /// </summary>
        internal static string 쑽() => nameof(쑽);
        internal static string 쑾() => nameof(쑾);
        internal static string 쑿() => nameof(쑿);
        internal static string 쒀() => nameof(쒀);
        internal static string 쒄() => nameof(쒄);
        internal static string 쒅() => nameof(쒅);
        internal static string 쒆() => nameof(쒆);
        internal static string 쒈() => nameof(쒈);
        internal static string 쒋() => nameof(쒋);
        internal static string 쒍() => nameof(쒍);
        internal static string 쒎() => nameof(쒎);
        internal static string 쒏() => nameof(쒏);
        internal static string 쒐() => nameof(쒐);
        internal static string 쒒() => nameof(쒒);
        internal static string 쒓() => nameof(쒓);
        internal static string 쒔() => nameof(쒔);
        internal static string 쒖() => nameof(쒖);
        internal static string 쒗() => nameof(쒗);
        internal static string 쒘() => nameof(쒘);
        internal static string 쒙() => nameof(쒙);
        internal static string 쒠() => nameof(쒠);
        internal static string 쒥() => nameof(쒥);
        internal static string 쒦() => nameof(쒦);
        internal static string 쒩() => nameof(쒩);
        internal static string 쒮() => nameof(쒮);
        internal static string 쒯() => nameof(쒯);
        internal static string 쒱() => nameof(쒱);
        internal static string 쒳() => nameof(쒳);
        internal static string 쒴() => nameof(쒴);
        internal static string 쒵() => nameof(쒵);
        internal static string 쒶() => nameof(쒶);
        internal static string 쒷() => nameof(쒷);
        internal static string 쒸() => nameof(쒸);
        internal static string 쒺() => nameof(쒺);
        internal static string 쒻() => nameof(쒻);
        internal static string 쒼() => nameof(쒼);
        internal static string 쒽() => nameof(쒽);
        internal static string 쓂() => nameof(쓂);
        internal static string 쓈() => nameof(쓈);
        internal static string 쓉() => nameof(쓉);
        internal static string 쓌() => nameof(쓌);
        internal static string 쓍() => nameof(쓍);
        internal static string 쓎() => nameof(쓎);
        internal static string 쓐() => nameof(쓐);
        internal static string 쓒() => nameof(쓒);
        internal static string 쓓() => nameof(쓓);
        internal static string 쓔() => nameof(쓔);
        /// <summary>
        /// This name is also the second character of 쓢쓖 below. The two return different strings,
        /// one character and two characters long.
        /// </summary>
        internal static string 쓖() => nameof(쓖);
        internal static string 쓗() => nameof(쓗);
        internal static string 쓘() => nameof(쓘);
        internal static string 쓙() => nameof(쓙);
        internal static string 쓛() => nameof(쓛);
        internal static string 쓜() => nameof(쓜);
        internal static string 쓝() => nameof(쓝);
        internal static string 쓞() => nameof(쓞);
        internal static string 쓡() => nameof(쓡);
        /// <summary>
        /// This is the only two-character name here, and nameof yields both characters, not either
        /// one alone.
        /// </summary>
        internal static string 쓢쓖() => nameof(쓢쓖);
        internal static string 쓤() => nameof(쓤);
        internal static string 쓧() => nameof(쓧);
        internal static string 쓨() => nameof(쓨);
        internal static string 쓩() => nameof(쓩);
        internal static string 쓫() => nameof(쓫);
        internal static string 쓭() => nameof(쓭);
        internal static string 쓮() => nameof(쓮);
        internal static string 쓯() => nameof(쓯);
        internal static string 쓰() => nameof(쓰);
        internal static string 쓶() => nameof(쓶);
        internal static string 쓷() => nameof(쓷);
        /// <summary>
        /// None of these methods can stand where a constant is needed, such as an attribute
        /// argument or a case label.
        /// </summary>
        internal static string 쓸() => nameof(쓸);
    }
}
