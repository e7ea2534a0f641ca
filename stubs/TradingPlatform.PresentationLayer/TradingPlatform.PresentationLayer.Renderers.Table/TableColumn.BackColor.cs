// Stand-in for the trading platform's API: a column's own background colour (Empty: the table's).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumn
    {
        public Color BackColor { get; set; }
    }
}
