// Stand-in for the trading platform's API: a toolbar button's font, and whether it lets a double click through (its
// tooltip is the item's).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererButtonItem
    {
        public Font Font { get; set; }
        public bool SkipMouseDoubleClick { get; set; }
    }
}
