namespace a
{
    /// <summary>
    /// The module's string getters for its log texts; their table is not in the repo, so each gives its own name (DESIGN.md "Hidden strings").
    /// </summary>
    internal static class m
    {
        internal static string 쒓() => nameof(쒓);
        internal static string 쒙() => nameof(쒙);
        internal static string 쒦() => nameof(쒦);
        internal static string 쒷() => nameof(쒷);
        internal static string 쓍() => nameof(쓍);
        internal static string 쓐() => nameof(쓐);
        internal static string 쓗() => nameof(쓗);
        internal static string 쓝() => nameof(쓝);
        internal static string 쓞() => nameof(쓞);
        internal static string 쓧() => nameof(쓧);
    }
}
