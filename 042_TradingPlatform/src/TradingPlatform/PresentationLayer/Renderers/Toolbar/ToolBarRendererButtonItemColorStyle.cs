/*
 * Custom is 0, so a default ToolBarRendererButtonItemColorStyle is Custom, not Default.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public enum ToolBarRendererButtonItemColorStyle
    {
        Custom,
        Default,
        Accent, WithChecked,
        Style2,
        Blue, White,
        ImageColors,
    }
}
