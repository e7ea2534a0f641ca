namespace OptionAnalyticsPanel.Localization
{
    /// <summary>
    /// Hidden localization keys (their table is not in the repo): each gives its own name.
    /// </summary>
    internal static class Keys
    {
        internal const string 옇옊욨욢옏욢 = nameof(옇옊욨욢옏욢);
        internal const string 욙옗옥용옙응 = nameof(욙옗옥용옙응);
        internal const string 욢욥옛옒옖용옘용욞우 = nameof(욢욥옛옒옖용옘용욞우);
    }
}
