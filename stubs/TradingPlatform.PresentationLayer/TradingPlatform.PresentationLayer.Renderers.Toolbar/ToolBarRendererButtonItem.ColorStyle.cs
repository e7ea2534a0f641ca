// Stand-in for the trading platform's API: how a toolbar button is coloured (e.g. marked while checked).
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererButtonItem
    {
        public ToolBarRendererButtonItemColorStyle ColorStyle { get; set; }
    }
}
