// Stand-in for the trading platform's API: what a column renderer gets to draw one cell (the cell and its row's item,
// where and with what the table draws it); Handled tells the table that the renderer drew the text itself.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableDrawingCellEventArgs
    {
        public TableCell cell;
        public TableItem tableItem;
        public Brush cellBrush;
        public StringFormat contentSF;

        public Font Font { get; set; }
        public bool IsRowSelected { get; set; }
        public bool Handled { get; set; }
    }
}
