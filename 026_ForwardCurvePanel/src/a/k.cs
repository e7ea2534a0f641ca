/*
 * A partial static class of string getters, each returning its own identifier through nameof.
 * Every name therefore gives a distinct, fixed string, and the calls can be made in any order.
 */
namespace a
{
    /// <summary>The module's string getters that its callers name and that the folder lacks: each gives its own name.</summary>
    internal static partial class k
    {
        internal static string 쑼() => nameof(쑼);
        internal static string 쒈() => nameof(쒈);
        internal static string 쒚() => nameof(쒚);
        internal static string 쒛() => nameof(쒛);
        internal static string 쒧() => nameof(쒧);
        internal static string 쒭() => nameof(쒭);
        internal static string 쒵() => nameof(쒵);
        internal static string 쒶() => nameof(쒶);
        internal static string 쒼() => nameof(쒼);
        internal static string 쒽() => nameof(쒽);
        internal static string 쓂() => nameof(쓂);
        internal static string 쓇() => nameof(쓇);
        internal static string 쓊() => nameof(쓊);
        internal static string 쓚() => nameof(쓚);
        internal static string 쓣() => nameof(쓣);
        internal static string 쓰() => nameof(쓰);
        /// <summary>
        /// The same name declared in another part of k would not compile, so new getters need names
        /// that are not already used.
        /// </summary>
        internal static string 쓱() => nameof(쓱);
    }
}
