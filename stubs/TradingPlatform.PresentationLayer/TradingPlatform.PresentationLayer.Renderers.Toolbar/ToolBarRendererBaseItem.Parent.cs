// Stand-in for the trading platform's API: the toolbar an item was added to.
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public abstract partial class ToolBarRendererBaseItem
    {
        public ToolBarRenderer parentToolbar { get; internal set; }
    }
}
