/*
 * Each parameterless static getter returns a fixed string equal to its own identifier. Nothing is
 * computed or cached, and calls may come in any order.
 */
namespace GarmevioVendor
{
    // The module's hidden texts; their data isn't in the repo, so each getter gives its own name.
    internal static class StrResources
    {
        internal static string 쓀쑼() => nameof(쓀쑼);
        internal static string 쓀쒅() => nameof(쓀쒅);
        internal static string 쓀쒎() => nameof(쓀쒎);
        internal static string 쓀쒖() => nameof(쓀쒖);
        internal static string 쓀쒨() => nameof(쓀쒨);
        internal static string 쓀쒬() => nameof(쓀쒬);
        internal static string 쓀쒻() => nameof(쓀쒻);
        internal static string 쓀쒽() => nameof(쓀쒽);
        internal static string 쓀쓂() => nameof(쓀쓂);
        internal static string 쓀쓒() => nameof(쓀쓒);
        internal static string 쓀쓓() => nameof(쓀쓓);
        internal static string 쓀쓔() => nameof(쓀쓔);
        internal static string 쓀쓘() => nameof(쓀쓘);
        internal static string 쓀쓜() => nameof(쓀쓜);
        internal static string 쓀쓡() => nameof(쓀쓡);
        internal static string 쓀쓨() => nameof(쓀쓨);
        internal static string 쓀쓩() => nameof(쓀쓩);
        internal static string 쓀쓫() => nameof(쓀쓫);
        internal static string 쓀쓭() => nameof(쓀쓭);
        internal static string 쓀쓶() => nameof(쓀쓶);
        internal static string 쓀쓹() => nameof(쓀쓹);
        /// <summary>
        /// 쓢쑑 is the only getter here whose name does not begin with 쓀. Like the rest, it returns
        /// its own name.
        /// </summary>
        internal static string 쓢쓑() => nameof(쓢쓑);
    }
}
