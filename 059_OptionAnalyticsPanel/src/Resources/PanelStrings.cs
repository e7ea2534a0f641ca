namespace OptionAnalyticsPanel
{
    /// <summary>
    /// The smile panel's control names and texts (their table is not in the repo): each gives its own name.
    /// </summary>
    internal static class PanelStrings
    {
        internal static string LocalizationGroup() => nameof(LocalizationGroup);
        internal static string SeriesSelectorTooltip() => nameof(SeriesSelectorTooltip);
        internal static string SmileChartControlName() => nameof(SmileChartControlName);
        internal static string SmileToolbarControlName() => nameof(SmileToolbarControlName);
    }
}
