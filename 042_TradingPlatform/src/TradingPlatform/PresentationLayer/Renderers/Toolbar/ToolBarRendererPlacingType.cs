/*
 * Toolbar layout: Horisontal 0, Vertical 1, SeparatedBlock 2.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public enum ToolBarRendererPlacingType
    {
        Horisontal,
        Vertical,
        SeparatedBlock,
    }
}
