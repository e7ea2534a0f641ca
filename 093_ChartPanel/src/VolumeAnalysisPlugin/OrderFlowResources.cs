namespace VolumeAnalysisPlugin
{
    /// <summary>
    /// The volume-analysis screens' HTML templates, CSS classes and localization keys, defined nowhere in the repo: each
    /// gives its own name, so that they stay distinct and stable (no text is guessed).
    /// </summary>
    internal static class OrderFlowResources
    {
        internal static class CssColor
        {
            internal const string Canvas = nameof(Canvas);
        }
        internal static class CssCommon
        {
            internal const string CachePanel = nameof(CachePanel);
            internal const string ColorPickerSuffix = nameof(ColorPickerSuffix);
            internal const string Disabled = nameof(Disabled);
            internal const string Display = nameof(Display);
            internal const string NoDisplay = nameof(NoDisplay);
            internal const string RowSuffix = nameof(RowSuffix);
            internal const string Separator = nameof(Separator);
        }
        internal static class CssLocalization
        {
            internal const string AbleChangeWidth = nameof(AbleChangeWidth);
            internal const string AnalyseAbsorption = nameof(AnalyseAbsorption);
            internal const string BarsCount = nameof(BarsCount);
            internal const string Elements = nameof(Elements);
            internal const string LineWidth = nameof(LineWidth);
            internal const string OnDone = nameof(OnDone);
            internal const string Primary = nameof(Primary);
            internal const string VisualSettings = nameof(VisualSettings);
        }
        internal static class CssTemplate
        {
            internal const string BarStatisticColumn = nameof(BarStatisticColumn);
            internal const string WeekPOCLineCache = nameof(WeekPOCLineCache);
        }
    }
}
