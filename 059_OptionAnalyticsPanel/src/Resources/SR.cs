namespace OptionAnalyticsPanel
{
    /// <summary>
    /// The strategy screen's template, texts and parameter keys (their resource is not in the repo): each gives its own name.
    /// </summary>
    internal static class SR
    {
        internal const string AddOptionStrategyAction = nameof(AddOptionStrategyAction);
        internal const string EditStyle = nameof(EditStyle);
        internal const string IndexHtml = nameof(IndexHtml);
        internal const string OptionChainExpirationDates = nameof(OptionChainExpirationDates);
        internal const string ResetStyle = nameof(ResetStyle);
        internal const string StrategyDefinitionPanel = nameof(StrategyDefinitionPanel);
        internal const string SymbolParam = nameof(SymbolParam);
        internal const string WithoutButtons = nameof(WithoutButtons);
    }
}
