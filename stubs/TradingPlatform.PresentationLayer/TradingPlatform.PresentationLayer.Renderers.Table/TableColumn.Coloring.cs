// Stand-in for the trading platform's API: a column's up and down colours (its mode: TableColumn.Colouring.cs).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumn
    {
        public Color ValueUpForeColor { get; set; }

        public Color valueDownForeColor { get; set; }
    }
}
