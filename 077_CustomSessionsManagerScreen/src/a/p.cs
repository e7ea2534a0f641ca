namespace a
{
    /// <summary>
    /// The module's hidden string getters (plug-in names, parameter keys, column titles, texts). The table itself is not in
    /// the repository: each getter gives its own name.
    /// </summary>
    internal static class p
    {
        internal static string 쒇() => nameof(쒇);
        internal static string 쒈() => nameof(쒈);
        internal static string 쒙() => nameof(쒙);
        internal static string 쒟() => nameof(쒟);
        internal static string 쒡() => nameof(쒡);
        internal static string 쒣() => nameof(쒣);
        internal static string 쒧() => nameof(쒧);
        internal static string 쒪() => nameof(쒪);
        internal static string 쒭() => nameof(쒭);
        internal static string 쒮() => nameof(쒮);
        internal static string 쒵() => nameof(쒵);
        internal static string 쒺() => nameof(쒺);
        internal static string 쒼() => nameof(쒼);
        internal static string 쓄() => nameof(쓄);
        internal static string 쓆() => nameof(쓆);
        internal static string 쓇() => nameof(쓇);
        internal static string 쓚() => nameof(쓚);
        internal static string 쓝() => nameof(쓝);
        internal static string 쓟() => nameof(쓟);
        internal static string 쓢() => nameof(쓢);
        internal static string 쓣() => nameof(쓣);
        internal static string 쓥() => nameof(쓥);
        internal static string 쓰() => nameof(쓰);
        internal static string 쓲() => nameof(쓲);
        internal static string 쓴() => nameof(쓴);
    }
}
