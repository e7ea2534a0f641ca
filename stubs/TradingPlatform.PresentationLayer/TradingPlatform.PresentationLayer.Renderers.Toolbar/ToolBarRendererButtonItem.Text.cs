// Stand-in for the trading platform's API: a toolbar button's tooltip and the font of its text.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererButtonItem
    {
        public string Tooltip { get; set; }

        public Font Font { get; set; }
    }
}
