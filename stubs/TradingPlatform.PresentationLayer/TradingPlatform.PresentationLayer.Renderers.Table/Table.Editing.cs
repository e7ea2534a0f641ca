// Stand-in for the trading platform's API: the user's clicks and in-place edits of a table's cells, removing an item by
// its id, and reading the column headers again in the user's language.
using System;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public delegate void TableCellValueChangedHandler(TableItem item, int columnIndex);

    public partial class Table
    {
        public event TableCellValueChangedHandler CellValueChanged;

        public event Action<TableItem, int> CellClicked;

        /// <summary>Removes the rows of the item's id; gives the first removed.</summary>
        public TableRow RemoveItem(string itemId)
        {
            TableRow removed;
            lock (this.rows)
            {
                removed = this.rows.FirstOrDefault(r => r.item != null && r.item.ItemId == itemId);
                this.rows.RemoveAll(r => r.item != null && r.item.ItemId == itemId);
            }
            this.Redraw();
            return removed;
        }

        /// <summary>The user's click on a cell.</summary>
        public void ClickCell(TableRow row, int columnIndex)
        {
            this.SelectRow(row);
            this.CellClicked?.Invoke(row.item, columnIndex);
        }

        /// <summary>The user's edit of a cell that is not read-only.</summary>
        public bool EditCell(TableRow row, int columnIndex, object value)
        {
            if (columnIndex >= row.Cells.Count || row.Cells[columnIndex].ReadOnly)
                return false;
            row.Cells[columnIndex].Value = value;
            row.Cells[columnIndex].FormattedValue = value?.ToString();
            this.CellValueChanged?.Invoke(row.item, columnIndex);
            this.AfterEditItem?.Invoke(this, row.item, columnIndex, value, this.rows.IndexOf(row));
            this.Redraw();
            return true;
        }

        public void Localize(object context)
        {
            foreach (var column in this.tableColumns.ToList())
                column.HeaderText = loc._(column.Definition.Name);
            this.Redraw();
        }
    }
}
