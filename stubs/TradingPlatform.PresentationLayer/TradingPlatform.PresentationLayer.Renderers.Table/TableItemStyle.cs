// Stand-in for the trading platform's API: the colours of a table cell's glyph button (normal, hovered, disabled; and
// the same on a selected row).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableItemStyle
    {
        public Color FontNormal { get; set; }

        public Color FontHovered { get; set; }

        public Color FontDisabled { get; set; }

        public Color SelectedFontNormal { get; set; }

        public Color SelectedFontHovered { get; set; }

        public Color SelectedFontDisabled { get; set; }
    }
}
