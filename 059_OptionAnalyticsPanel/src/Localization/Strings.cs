namespace OptionAnalyticsPanel.Localization
{
    /// <summary>
    /// The position groups' hidden texts (their table is not in the repo): each getter gives its own name.
    /// </summary>
    internal static class Strings
    {
        internal static string Deleted() => nameof(Deleted);
        internal static string Long() => nameof(Long);
        internal static string NoStrategy() => nameof(NoStrategy);
        internal static string Paper() => nameof(Paper);
        internal static string PaperLocalizationContext() => nameof(PaperLocalizationContext);
        internal static string Percent() => nameof(Percent);
        internal static string Real() => nameof(Real);
        internal static string RealLocalizationContext() => nameof(RealLocalizationContext);
        internal static string Short() => nameof(Short);
        internal static string Space() => nameof(Space);
        internal static string Ticks() => nameof(Ticks);
        internal static string Yellow() => nameof(Yellow);
    }
}
