namespace LocalCopyTradingPanel
{
    /// <summary>
    /// The panel's title, short name and glyphs, and the symbols mapping screen's title (localization keys and the
    /// icon font's glyph names): each gives its own name.
    /// </summary>
    internal static class Resources
    {
        public const string PanelTitle = nameof(PanelTitle);
        public const string PanelShortName = nameof(PanelShortName);
        public const string GearWheelGlyph = nameof(GearWheelGlyph);
        public const string CopyGlyph = nameof(CopyGlyph);
        public const string TrashGlyph = nameof(TrashGlyph);
        public const string LocalCopySymbolsMappingScreenTitle = nameof(LocalCopySymbolsMappingScreenTitle);
        public const string LocalCopySymbolsMappingScreenTitleContext = nameof(LocalCopySymbolsMappingScreenTitleContext);
    }
}
