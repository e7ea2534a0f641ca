// Stand-in for the trading platform's API: a toolbar button shown pressed (e.g. while the menu it opened is shown).
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererButtonItem
    {
        public bool Checked { get; set; }
    }
}
