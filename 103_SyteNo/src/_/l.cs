namespace b
{
    /// <summary>The module's hidden strings (rule names, order type ids, info texts); their text is not in the repo, so each getter returns its own name.</summary>
    internal static class l
    {
        internal static string 쒭() => nameof(쒭);
        internal static string 쒺() => nameof(쒺);
        internal static string 쓢쒂() => nameof(쓢쒂);
        internal static string 쓢쒃() => nameof(쓢쒃);
        internal static string 쓢쒒() => nameof(쓢쒒);
        internal static string 쓢쒔() => nameof(쓢쒔);
        internal static string 쓢쒕() => nameof(쓢쒕);
        internal static string 쓢쒛() => nameof(쓢쒛);
        internal static string 쓢쒝() => nameof(쓢쒝);
        internal static string 쓢쒠() => nameof(쓢쒠);
        internal static string 쓢쒩() => nameof(쓢쒩);
        internal static string 쓢쒯() => nameof(쓢쒯);
        internal static string 쓢쒰() => nameof(쓢쒰);
        internal static string 쓢쒶() => nameof(쓢쒶);
        internal static string 쓢쒾() => nameof(쓢쒾);
        internal static string 쓢쓁() => nameof(쓢쓁);
        internal static string 쓢쓅() => nameof(쓢쓅);
        internal static string 쓢쓕() => nameof(쓢쓕);
        internal static string 쓢쓙() => nameof(쓢쓙);
        internal static string 쓢쓦() => nameof(쓢쓦);
        internal static string 쓢쓬() => nameof(쓢쓬);
        internal static string 쓢쓰() => nameof(쓢쓰);
        internal static string 쓣() => nameof(쓣);
    }
}
