// Stand-in for the trading platform's API: how a cell's text is laid out (none: the column's alignment).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableCell
    {
        public StringFormat contentSF { get; set; }
    }
}
