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
        ImageText = ImageWithText,
        ImageWithSuffix,
        Symbol,
    }
}
