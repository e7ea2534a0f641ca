// Stand-in for the trading platform's API: a cell's own text and background colours.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableCell
    {
        public Color ForeColor { get; set; }

        public Color BackColor { get; set; }
    }
}
