namespace TradingPlatform.PresentationLayer.Plugins.WatchlistPanel
{
    /// <summary>Keys of the watchlist (the repo lacks them: each gives its own name, DESIGN.md "Hidden strings").</summary>
    internal static class Constants
    {
        /// <summary>The additional info item of a trend-line symbol that names its underlying symbol.</summary>
        internal const string COMMENT_UNDERLYINGSYMBOL = nameof(COMMENT_UNDERLYINGSYMBOL);
    }
}
