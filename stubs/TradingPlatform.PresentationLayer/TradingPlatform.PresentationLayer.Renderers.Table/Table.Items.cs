// Stand-in for the trading platform's API: the business objects behind a table's rows (all, or the selected ones), the
// mouse presses on the table, its column colours, its alerts' actions run again over the rows, and the cells that their
// column's own renderer draws.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        /// <summary>Raised when the user presses a mouse button on the table (after the table handled it).</summary>
        public event EventHandler<NativeMouseEventArgs> MouseDown;

        public List<T> GetSelectedItems<T>(Func<T, bool> predicate = null) =>
            this.SelectedItems.Select(i => i.DataObject).OfType<T>().Where(o => predicate == null || predicate(o)).ToList();

        public List<T> GetItems<T>()
        {
            lock (this.rows)
                return this.rows.Where(r => r.item != null).Select(r => r.item.DataObject).OfType<T>().ToList();
        }

        /// <summary>Draws the table again with its columns' colours (the columns keep their colours; the rows take them when drawn).</summary>
        public void ColorColumns() => this.Redraw();

        /// <summary>Runs the table alerts' actions over the rows again (e.g. after their colours changed) and redraws.</summary>
        public void ApplyAlertTrigger(bool redraw)
        {
            List<TableRow> rows;
            lock (this.rows)
                rows = this.rows.ToList();
            foreach (var alert in this.alerts.alerts.OfType<TableAlert>())
                foreach (var row in rows)
                    alert.Run(row);
            if (redraw)
                this.Redraw();
        }

        private void RaiseMouseDown(NativeMouseEventArgs e) => this.MouseDown?.Invoke(this, e);

        /// <summary>Hands a cell to its column's own renderer; true when the renderer drew its text itself.</summary>
        private bool DrawnByColumnRenderer(Graphics graphics, TableRow row, TableColumn column, int y, Font font, Brush text)
        {
            if (column.QuickTableColumnRenderer is not TableColumnRenderer renderer || column.Index >= row.Cells.Count)
                return false;
            var cell = row.Cells[column.Index];
            cell.DisplayRectangle = new Rectangle(column.HeaderDisplayRect.X, y, (int)column.Width, RowHeight);
            using var format = new StringFormat();
            var args = new TableDrawingCellEventArgs { cell = cell, tableItem = row.item, cellBrush = text, contentSF = format, Font = font, IsRowSelected = row.Selected };
            renderer.DrawCell(graphics, args);
            return args.Handled;
        }
    }
}
