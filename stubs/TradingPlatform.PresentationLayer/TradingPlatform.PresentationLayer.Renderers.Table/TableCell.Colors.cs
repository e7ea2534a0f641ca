// Stand-in for the trading platform's API: a cell's own background colour.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableCell
    {
        public Color BackColor { get; set; }
    }
}
