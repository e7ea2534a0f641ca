// Stand-in for the trading platform's API: the font that a toolbar button's glyph is drawn with.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererButtonItem
    {
        public Font GlyphFont { get; set; }
    }
}
