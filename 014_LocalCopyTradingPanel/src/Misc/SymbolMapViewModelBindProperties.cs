namespace LocalCopyTradingPanel
{
    /// <summary>
    /// The symbols mapping view's names of its view model's properties: the mismatch text is the view model's warning
    /// (its [Bindable] name); the others give their own names (the view model has none of them, so they bind nothing).
    /// </summary>
    internal static class SymbolMapViewModelBindProperties
    {
        public const string HasData = nameof(HasData);
        public const string HasExtendedItems = nameof(HasExtendedItems);
        public const string SymbolMapperMismatch = "warning";
        public const string CanCopyExactSymbol = nameof(CanCopyExactSymbol);
        public const string HasCustomizations = nameof(HasCustomizations);
    }
}
