// Stand-in for the trading platform's API: the items a table shows and the click on a cell's button.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        /// <summary>Offers "create panel" items in the table's context menu.</summary>
        public bool ShowCreatePanelContextMenu { get; set; }

        /// <summary>The user pressed the button in a cell: the row's item and the column.</summary>
        public event Action<TableItem, int> AfterButtonItem;

        public List<T> GetTableItems<T>()
            where T : TableItem
        {
            lock (this.rows)
                return this.rows.Select(r => r.item).OfType<T>().ToList();
        }

        /// <summary>The user's click on a cell's button; a read-only cell or one without a button does nothing.</summary>
        public bool ClickCellButton(TableRow row, int columnIndex)
        {
            if (columnIndex >= row.Cells.Count || row.Cells[columnIndex].ReadOnly || row.Cells[columnIndex].QuickTableEditingInfo?.ControlType != ControlType.Button)
                return false;
            this.AfterButtonItem?.Invoke(row.item, columnIndex);
            return true;
        }
    }
}
