// Stand-in for the trading platform's API: the background colour of a whole table row.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableRow
    {
        public Color BackColor { get; set; }
    }
}
