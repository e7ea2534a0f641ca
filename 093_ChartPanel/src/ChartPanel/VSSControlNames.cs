namespace ChartPanel
{
    /// <summary>The volume-analysis bar's control names that the panel's context menu looks for (defined nowhere): each gives its own name.</summary>
    internal static class VSSControlNames
    {
        internal const string btnSettings = nameof(btnSettings);
    }
}
