// Stand-in for the trading platform's API: the plug-in whose symbol the toolbar's symbol item shows.
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererSymbolItem
    {
        public Plugin Owner { get; set; }
    }
}
