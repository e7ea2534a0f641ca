namespace BacktestOptimizePanel
{
    /// <summary>
    /// The element ids of the environment view in the panel's page. The page itself is not in the repo: each id is
    /// its own name.
    /// </summary>
    internal static class LocalHtml
    {
        internal const string BacktestOptimizePanel = nameof(BacktestOptimizePanel);

        internal const string MarketReplaySymbolItem = nameof(MarketReplaySymbolItem);
    }
}
