// Stand-in for the trading platform's API: where a table row was last drawn.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableRow
    {
        public Rectangle DisplayRectangle { get; set; }
    }
}
