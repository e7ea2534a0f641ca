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

        /// <summary>The user's click on a cell's button (it runs the button's command, if any); a read-only cell, a disabled
        /// button or a cell without one does nothing.</summary>
        public bool ClickCellButton(TableRow row, int columnIndex)
        {
            if (columnIndex >= row.Cells.Count || row.Cells[columnIndex].ReadOnly)
                return false;
            var editing = row.Cells[columnIndex].QuickTableEditingInfo;
            if (editing?.ControlType != ControlType.Button || editing.IsDisabled)
                return false;
            var parameters = new TableCommandParameters { Row = row, ColumnIndex = columnIndex };
            if (editing.command?.CanExecute(parameters) == true)
                editing.command.Execute(parameters);
            this.AfterButtonItem?.Invoke(row.item, columnIndex);
            return true;
        }
    }
}
