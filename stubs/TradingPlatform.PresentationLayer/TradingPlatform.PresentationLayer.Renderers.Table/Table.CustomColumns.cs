// Stand-in for the trading platform's API: the columns that a panel adds to a table beside its items' columns; each row
// gets the column's cell when it is added and loses it when it is removed.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        private readonly List<TableColumnCustom> customColumns = new List<TableColumnCustom>();

        /// <summary>The added columns, in the order of their cells (after the items' columns).</summary>
        public IReadOnlyList<TableColumnCustom> CustomColumns { get { lock (this.customColumns) return this.customColumns.ToList(); } }

        public void AddCustomColumn(TableColumnCustom column)
        {
            lock (this.customColumns)
                this.customColumns.Add(column);
            this.tableColumns.Add(column);
            this.sortedColumns = this.tableColumns.OrderBy(c => c.DisplayIndex).ToList();
            lock (this.rows)
                foreach (var row in this.rows.Where(r => r is not TableGroupRow && r.item != null))
                {
                    var (value, text) = column.GetCellValue(row);
                    row.AddCell(value, text);
                }
            this.Redraw();
        }

        /// <summary>Takes the column and its cells away; the columns after it move one cell back.</summary>
        public void RemoveCustomColumn(TableColumnCustom column)
        {
            lock (this.customColumns)
                this.customColumns.Remove(column);
            this.tableColumns.Remove(column);
            this.sortedColumns.Remove(column);
            lock (this.rows)
                foreach (var row in this.rows.Where(r => column.Index < r.Cells.Count))
                    row.Cells.RemoveAt(column.Index);
            foreach (var later in this.tableColumns.Where(c => c.Index > column.Index))
                later.Index--;
            this.Redraw();
        }
    }
}
