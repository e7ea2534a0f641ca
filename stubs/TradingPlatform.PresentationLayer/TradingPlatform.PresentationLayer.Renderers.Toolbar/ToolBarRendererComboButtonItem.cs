// Stand-in for the trading platform's API: a toolbar button that shows its text and opens a picker when clicked.
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererComboButtonItem : ToolBarRendererButtonItem
    {
    }
}
