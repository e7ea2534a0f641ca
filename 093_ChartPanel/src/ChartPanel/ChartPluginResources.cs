namespace ChartPanel
{
    /// <summary>
    /// The chart panel's resource ids (glyphs, the toolbar's rendering package), named by its files and defined nowhere
    /// in the repo: each gives its own name.
    /// </summary>
    internal static class ChartPluginResources
    {
        internal const string ArrowGlyph = nameof(ArrowGlyph);
        internal const string ChartMetaPackageResource = nameof(ChartMetaPackageResource);
        internal const string DefaultSessionFileName = nameof(DefaultSessionFileName);
        internal const string DepthOfMarketGlyph = nameof(DepthOfMarketGlyph);
        internal const string EndOfBarGlyph = nameof(EndOfBarGlyph);
        internal const string EventTradingGlyph = nameof(EventTradingGlyph);
        internal const string GlobalSettingKeyBindingGlyph = nameof(GlobalSettingKeyBindingGlyph);
        internal const string QuickOrderGlyph = nameof(QuickOrderGlyph);
        internal const string SidebarGlyph = nameof(SidebarGlyph);
        internal const string ToolbarRendererMetaPackageResource = nameof(ToolbarRendererMetaPackageResource);
        internal const string VolumeAnalysisGlyph = nameof(VolumeAnalysisGlyph);
    }
}
