// Stand-in for the trading platform's API: a column's own painter: the table hands it each cell of its column to draw.
using System.Drawing;
using TradingPlatform.BusinessLayer.Utils.QuickTable;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public abstract partial class TableColumnRenderer : QuickTableColumnRenderer
    {
        /// <summary>The table has drawn the cell's background; a renderer draws over it, and draws the text itself when it marks it handled.</summary>
        public virtual void DrawCell(Graphics gr, TableDrawingCellEventArgs ev)
        {
        }

        /// <summary>The cell's own tooltip (none: the table shows the cell's or the column's).</summary>
        public override string GetToolTip(TableRow row) => null;
    }
}
