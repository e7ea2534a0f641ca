// Stand-in for the trading platform's API: the table scrolls so that a row is shown, and where a shown row lies (the
// middle of its first shown cell, where the user points at it).
using System.Drawing;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public void EnsureVisibleRow(TableRow row)
        {
            int index = this.VisibleRows.IndexOf(row);
            if (index < 0)
                return;
            if (index < this.currentScroll)
                this.currentScroll = index;
            else if (index >= this.currentScroll + this.vertPageSize)
                this.currentScroll = index - this.vertPageSize + 1;
            this.CheckCurrentScrollBar();
            this.Redraw();
        }

        /// <summary>Scrolls the row into view and gives the middle of its first shown cell.</summary>
        public Point PointOf(TableRow row)
        {
            this.EnsureVisibleRow(row);
            this.LayoutColumns();
            var cell = this.sortedColumns.First(c => c.visible && !c.Hidden).HeaderDisplayRect;
            return new Point(cell.X + cell.Width / 2, RowHeight * (1 + this.VisibleRows.IndexOf(row) - this.currentScroll) + RowHeight / 2);
        }
    }
}
