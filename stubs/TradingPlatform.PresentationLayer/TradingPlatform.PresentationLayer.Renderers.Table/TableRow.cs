// Stand-in for the trading platform's API: a row of a table, filled from its item's cells (and its table's added columns).
using System.Collections.Generic;
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableRow : IItemListener
    {
        /// <summary>The item the row shows.</summary>
        public TableItem item;

        public TableRow(TableItem item)
        {
            this.item = item;
            if (item == null)
                return;
            // The row is the item's before it reads its cells (an item may reach its own row's cells).
            lock (item.Listeners)
                item.Listeners.Add(this);
            this.FillRowByItem(item);
        }

        public List<TableCell> Cells { get; } = new List<TableCell>();
        public bool Selected { get; set; }
        public bool Visible { get; set; } = true;
        public Color ForeColor { get; set; }

        public TableCell AddCell(object value, string formattedValue = null)
        {
            var cell = new TableCell(value, formattedValue ?? value?.ToString());
            this.Cells.Add(cell);
            return cell;
        }

        /// <summary>Reads every cell again from the item; the cells stay (with what a panel set on them, e.g. their editor).</summary>
        public void FillRowByItem(TableItem item)
        {
            this.item = item;
            int count = this.CellCount(item);
            if (this.Cells.Count > count)
                this.Cells.RemoveRange(count, this.Cells.Count - count);
            while (this.Cells.Count < count)
                this.AddCell(null);
            for (int i = 0; i < count; i++)
            {
                var (value, text) = this.GetCellValue(item, i);
                (this.Cells[i].Value, this.Cells[i].FormattedValue) = (value, text ?? value?.ToString());
            }
        }

        public void updateItem(TableItem item)
        {
            if (item == null)
                return;
            for (int i = 0; i < this.Cells.Count; i++)
            {
                var (value, text) = this.GetCellValue(item, i);
                this.Cells[i].Value = value;
                this.Cells[i].FormattedValue = text;
            }
        }

        public override string ToString() => string.Join(" | ", this.Cells);
    }
}
