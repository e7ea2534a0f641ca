namespace OptionAnalyticsPanel.AdditionalScreens.Strategies.Models
{
    /// <summary>
    /// What a strategy leg trades: the underlier (also named stock or underlying by the strategies) or an option.
    /// </summary>
    internal enum OptionStrategyRuleLegType
    {
        Underlier,
        Call,
        Put,
        Stock = Underlier,
        Underlying = Underlier
    }
}
