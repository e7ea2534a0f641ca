// Stand-in for the trading platform's API: the text colour of one cell (none: the row's).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableCell
    {
        public Color ForeColor { get; set; }
    }
}
