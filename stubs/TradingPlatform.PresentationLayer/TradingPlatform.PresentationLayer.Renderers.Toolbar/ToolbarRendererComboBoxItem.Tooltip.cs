// Stand-in for the trading platform's API: the tooltip of a toolbar's drop-down.
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolbarRendererComboBoxItem
    {
        public string Tooltip { get; set; }
    }
}
