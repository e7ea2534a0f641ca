/*
 * Static getters that each return their own identifier through nameof, so every result is a fixed
 * string. A getter here and a getter with the same name in another class of the program return the
 * same text.
 */
namespace a
{
    // The module's string getters (element ids, CSS classes, template names, localization keys), which the folder lacks:
    // each gives its own name.
    internal static class h
    {
        /// <summary>
        /// Being methods rather than constants, these values cannot appear in switch cases or
        /// attribute arguments.
        /// </summary>
        internal static string 쒆() => nameof(쒆);
        internal static string 쒊() => nameof(쒊);
        internal static string 쒐() => nameof(쒐);
        internal static string 쒑() => nameof(쒑);
        internal static string 쒟() => nameof(쒟);
        internal static string 쒫() => nameof(쒫);
        internal static string 쒱() => nameof(쒱);
        internal static string 쒲() => nameof(쒲);
        internal static string 쒷() => nameof(쒷);
        internal static string 쓄() => nameof(쓄);
        internal static string 쓌() => nameof(쓌);
        internal static string 쓍() => nameof(쓍);
        internal static string 쓏() => nameof(쓏);
        internal static string 쓐() => nameof(쓐);
        internal static string 쓑() => nameof(쓑);
        internal static string 쓝() => nameof(쓝);
        internal static string 쓞() => nameof(쓞);
        internal static string 쓢() => nameof(쓢);
        internal static string 쓳() => nameof(쓳);
        internal static string 쓵() => nameof(쓵);
        internal static string 쓷() => nameof(쓷);
    }
}
