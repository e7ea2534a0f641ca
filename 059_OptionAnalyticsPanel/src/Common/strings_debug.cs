namespace OptionAnalyticsPanel.Common
{
    /// <summary>
    /// The popups' template and visibility strings (their resource is not in the repo): each gives its own name.
    /// </summary>
    internal static class strings_debug
    {
        internal const string OptionAnalyticsPopupScreen = nameof(OptionAnalyticsPopupScreen);
        internal const string VisibilityFalse = nameof(VisibilityFalse);
        internal const string VisibilityTrue = nameof(VisibilityTrue);
    }
}
