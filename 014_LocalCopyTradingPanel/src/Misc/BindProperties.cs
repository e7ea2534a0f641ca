namespace LocalCopyTradingPanel
{
    /// <summary>
    /// The names of a view controller's visibility and of the loading state that the symbols mapping view binds: each
    /// gives its own name.
    /// </summary>
    internal static class BindProperties
    {
        public const string IsVisible = "Visible";
        public const string IsLoading = nameof(IsLoading);
    }
}
