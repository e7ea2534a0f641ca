/*
 * Item state: None 0, Hover 1, Clicked 2.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public enum ToolBarRendererBaseItemState
    {
        None,
        Hover,
        Clicked
    }
}
