namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    /// <summary>
    /// Chooses whether the button draws a bitmap image or a glyph.
    /// </summary>
    public enum ToolBarRendererImageButtonItemMode
    {
        Image,
        Glyph,
        UseGlyphIcon = Glyph,
        // The buttons that keep a checked state (the ladder panel's, 086).
        Checkbox,
        Toggle = Checkbox,
        Switch,
        Transparent,
        Check,
        Mode1,
        SolidShadow,
    }
}
