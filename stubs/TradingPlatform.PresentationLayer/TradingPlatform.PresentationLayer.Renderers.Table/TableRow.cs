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
            if (item != null)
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

        /// <summary>Reads every cell again from the item.</summary>
        public void FillRowByItem(TableItem item)
        {
            this.item = item;
            this.Cells.Clear();
            for (int i = 0; i < this.CellCount(item); i++)
            {
                var (value, text) = this.GetCellValue(item, i);
                this.AddCell(value, text);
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
