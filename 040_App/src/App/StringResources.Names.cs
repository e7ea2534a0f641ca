namespace App
{
    /// <summary>
    /// The getters that the picker names and the table lacks: each gives its own name (the strings stay hidden).
    /// </summary>
    internal partial class StringResources
    {
        internal static string 쒵() => nameof(쒵);
        internal static string 쓢() => nameof(쓢);
        internal static string 쓀() => nameof(쓀);
        internal static string 쓴() => nameof(쓴);
        internal static string 쒇() => nameof(쒇);
        internal static string 쑻() => nameof(쑻);
        internal static string 쒁() => nameof(쒁);
    }
}
