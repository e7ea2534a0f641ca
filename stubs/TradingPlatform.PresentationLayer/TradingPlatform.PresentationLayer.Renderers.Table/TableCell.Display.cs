// Stand-in for the trading platform's API: where the table last drew a cell.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableCell
    {
        public Rectangle DisplayRectangle { get; set; }
    }
}
