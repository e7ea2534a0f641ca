namespace App.Strings
{
    /// <summary>
    /// The container panels' hidden strings (header menu tags, the rename plug-in's name and parameter key, setting names,
    /// the close question). The table is not in the repository: each getter gives its own name.
    /// </summary>
    internal static class StringTable
    {
        internal static string 쑻() => nameof(쑻);
        internal static string 쒁() => nameof(쒁);
        internal static string 쒇() => nameof(쒇);
        internal static string 쒉() => nameof(쒉);
        internal static string 쒤() => nameof(쒤);
        internal static string 쒵() => nameof(쒵);
        internal static string 쓀() => nameof(쓀);
        internal static string 쓖() => nameof(쓖);
        internal static string 쓠() => nameof(쓠);
        internal static string 쓢() => nameof(쓢);
        internal static string 쓯() => nameof(쓯);
        internal static string 쓴() => nameof(쓴);
        internal static string 쓺() => nameof(쓺);
    }
}
