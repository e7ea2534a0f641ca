/*
 * Provides static methods that each return their own identifier through nameof, so OneHourRange()
 * yields "OneHourRange". None reads state, and they may be called in any order.
 */
namespace NewsPanel
{
    /// <summary>The feeds' string getters that the folder lacks: each gives its own name.</summary>
    internal static class StringTable
    {
        /// <summary>
        /// The seven range methods return names, not durations: nothing here turns OneWeekRange()
        /// into a length of time.
        /// </summary>
        internal static string OneHourRange() => nameof(OneHourRange);
        internal static string ThreeHoursRange() => nameof(ThreeHoursRange);
        internal static string SixHoursRange() => nameof(SixHoursRange);
        internal static string TwelveHoursRange() => nameof(TwelveHoursRange);
        internal static string OneDayRange() => nameof(OneDayRange);
        internal static string OneWeekRange() => nameof(OneWeekRange);
        internal static string OneMonthRange() => nameof(OneMonthRange);
        internal static string NewsRuleName() => nameof(NewsRuleName);
        internal static string FeedTemplateName() => nameof(FeedTemplateName);
        internal static string FeedButtonSuffix() => nameof(FeedButtonSuffix);
        internal static string LoadingCssClass() => nameof(LoadingCssClass);
        internal static string ErrorCssClass() => nameof(ErrorCssClass);
        internal static string DefaultCssClass() => nameof(DefaultCssClass);
        /// <summary>
        /// SignedFileName, PrimaryThumbprint and SecondaryThumbprint likewise return only their own
        /// names, the same fixed text on every call.
        /// </summary>
        internal static string SignedFileName() => nameof(SignedFileName);
        internal static string PrimaryThumbprint() => nameof(PrimaryThumbprint);
        internal static string SecondaryThumbprint() => nameof(SecondaryThumbprint);
    }
}
