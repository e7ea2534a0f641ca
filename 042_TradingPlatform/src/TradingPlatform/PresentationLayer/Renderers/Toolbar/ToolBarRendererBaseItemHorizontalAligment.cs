/*
 * Item alignment: Left 0, Right 1, Center 2.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public enum ToolBarRendererBaseItemHorizontalAligment
    {
        Left,
        Right, Center
    }
}
