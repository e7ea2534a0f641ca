// Stand-in for the trading platform's API: a toolbar button's tooltip and font, and whether it lets a double click through.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererButtonItem
    {
        public string Tooltip { get; set; }
        public Font Font { get; set; }
        public bool SkipMouseDoubleClick { get; set; }
    }
}
