namespace ChartPanel.Common
{
    /// <summary>
    /// The favourite drawings' CSS class and toggle id, named by the favourite button and defined nowhere in the repo:
    /// each gives its own name.
    /// </summary>
    internal static class Constants
    {
        internal const string FAVORITES_CLASS = nameof(FAVORITES_CLASS);
        internal const string FAVORITE_TOGGLE = nameof(FAVORITE_TOGGLE);
    }
}
