// Stand-in for the trading platform's API: the kind of instruments a toolbar's symbol selector is laid out for.
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererSymbolItem
    {
        public ToolBarRendererSymbolItemType ItemType { get; set; }
    }
}
