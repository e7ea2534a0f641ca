/*
 * These parameterless getters each return a fixed string equal to their own identifier. RangeItem
 * passes their results to loc.key to build its range names, so renaming a getter changes the text
 * RangeItem receives.
 */
namespace a
{
    /// <summary>The names of the time frames, ranges and algorithms, a table that the folder lacks: each getter gives its own name.</summary>
    internal static class ab
    {
        internal static string 쒒() => nameof(쒒);
        /// <summary>
        /// 쒞 supplies the text for RangeItem.ThirtySeconds, and 쓋 the text for OneMinute.
        /// </summary>
        internal static string 쒞() => nameof(쒞);
        internal static string 쓋() => nameof(쓋);
        internal static string 쓕() => nameof(쓕);
        /// <summary>
        /// 쓢쑻 feeds ThreeHours. Other getters beginning with 쓢 feed the remaining range names; for
        /// example, 쓢쓏 feeds FiveMonths and 쓢쒵 feeds TwoMinutes.
        /// </summary>
        internal static string 쓢쑻() => nameof(쓢쑻);
        internal static string 쓢쒁() => nameof(쓢쒁);
        internal static string 쓢쒇() => nameof(쓢쒇);
        internal static string 쓢쒉() => nameof(쓢쒉);
        internal static string 쓢쒊() => nameof(쓢쒊);
        internal static string 쓢쒌() => nameof(쓢쒌);
        internal static string 쓢쒜() => nameof(쓢쒜);
        internal static string 쓢쒤() => nameof(쓢쒤);
        internal static string 쓢쒵() => nameof(쓢쒵);
        internal static string 쓢쒹() => nameof(쓢쒹);
        internal static string 쓢쒿() => nameof(쓢쒿);
        internal static string 쓢쓀() => nameof(쓢쓀);
        internal static string 쓢쓏() => nameof(쓢쓏);
        internal static string 쓢쓖() => nameof(쓢쓖);
        internal static string 쓢쓠() => nameof(쓢쓠);
        internal static string 쓢쓢() => nameof(쓢쓢);
        internal static string 쓢쓮() => nameof(쓢쓮);
        internal static string 쓢쓯() => nameof(쓢쓯);
        internal static string 쓢쓴() => nameof(쓢쓴);
        internal static string 쓢쓺() => nameof(쓢쓺);
    }
}
