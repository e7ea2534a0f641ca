// Stand-in for the trading platform's API: the colours of a toolbar button's glyph (normal, hovered, active).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererButtonItem
    {
        public Color GlyphColor { get; set; }

        public Color glyphHoverColor { get; set; }

        public Color GlyphActiveColor { get; set; }
    }
}
