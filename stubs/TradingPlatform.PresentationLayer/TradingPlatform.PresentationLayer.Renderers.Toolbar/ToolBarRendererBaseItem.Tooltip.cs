// Stand-in for the trading platform's API: the tooltip of a toolbar item.
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererBaseItem
    {
        public string Tooltip { get; set; }
    }
}
