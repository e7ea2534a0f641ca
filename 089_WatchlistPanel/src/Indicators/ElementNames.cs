namespace WatchlistPanel.Indicators
{
    /// <summary>The ids of an indicator entry's parts in the screen's page (hidden strings the repo lacks: each getter returns its own name).</summary>
    internal static class ElementNames
    {
        internal static string NameSuffix() => nameof(NameSuffix);

        internal static string DeleteSuffix() => nameof(DeleteSuffix);
    }
}
