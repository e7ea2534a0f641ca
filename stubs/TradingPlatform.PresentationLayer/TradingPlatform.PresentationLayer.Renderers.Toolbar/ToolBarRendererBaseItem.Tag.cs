// Stand-in for the trading platform's API: what a toolbar item stands for.
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererBaseItem
    {
        public object Tag { get; set; }
    }
}
