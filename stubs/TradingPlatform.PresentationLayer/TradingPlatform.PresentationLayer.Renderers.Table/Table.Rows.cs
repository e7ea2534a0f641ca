// Stand-in for the trading platform's API: what table panels do with their rows while they reload them: a rows limit,
// the rows of one item type, and the selection kept over a refill (SaveGroupsState, then Regroup, which also rebuilds the
// group rows: Table.Grouping.cs).
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        private List<object> savedSelection = new List<object>();

        public int RowsLimit { get; set; }

        /// <summary>Gives the table its columns from an item of the type it shows, before any row comes.</summary>
        public void SetColumns(TableItem item)
        {
            if (this.tableColumns.Count > 0 || item == null)
                return;
            foreach (var definition in item.ColumnsDefinition)
                this.tableColumns.Add(new TableColumn(this.tableColumns.Count, definition));
            this.sortedColumns = this.tableColumns.ToList();
        }

        public IEnumerable<TableRow> GetRows<T>()
            where T : TableItem
        {
            lock (this.rows)
                return this.rows.Where(r => r.item is T).ToList();
        }

        /// <summary>Keeps which objects are selected, so that Regroup selects them again after the rows are refilled.</summary>
        public void SaveGroupsState()
        {
            lock (this.rows)
                this.savedSelection = this.rows.Where(r => r.Selected && r.item?.DataObject != null).Select(r => r.item.DataObject).ToList();
        }

        public void Regroup()
        {
            this.UpdateGroupRows();
            lock (this.rows)
            {
                foreach (var row in this.rows)
                    row.Selected = row.item?.DataObject != null && this.savedSelection.Contains(row.item.DataObject);
            }
            this.Redraw();
        }
    }
}
