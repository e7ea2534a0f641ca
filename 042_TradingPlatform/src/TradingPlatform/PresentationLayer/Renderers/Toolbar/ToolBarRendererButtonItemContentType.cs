namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    /// <summary>
    /// ImageWithSuffix shows text after the image.
    /// </summary>
    public enum ToolBarRendererButtonItemContentType
    {
        Image,
        Text,
        ImageWithText,
        ImageWithSuffix,
        Symbol,
    }
}
