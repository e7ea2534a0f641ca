// Stand-in for the trading platform's API: the colours that a cell's glyph button is drawn with (the table's own when
// none is given).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableEditingInfo
    {
        public TableItemStyle CustomGlyphButtonStyle { get; set; }
    }
}
