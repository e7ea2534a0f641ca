namespace LocalCopyTradingPanel
{
    /// <summary>
    /// The names of the symbols mapping view's own bound properties: each gives its own name.
    /// </summary>
    internal static class BindingProperties
    {
        public const string IsNoFoundBlockVisible = nameof(IsNoFoundBlockVisible);
    }
}
