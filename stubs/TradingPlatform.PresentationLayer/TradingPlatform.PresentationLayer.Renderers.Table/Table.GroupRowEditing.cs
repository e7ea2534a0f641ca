// Stand-in for the trading platform's API: the controls in the cells of group rows (GroupRowCellsEditingInfo, by column):
// whether a group row shows one, the value it shows, and the user's click on it (it runs the control's command; a
// button's press is told to the table's owner).
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public event Func<TableGroupRow, int, object> GetValueForGroupRowEditingInfo;

        public event Func<TableGroupRow, int, bool> AllowGroupRowEditingInfo;

        /// <summary>The user pressed the button in a group row's cell: the group row and the column.</summary>
        public event Action<TableGroupRow, int> AfterGroupRowButtonItem;

        /// <summary>The value that the control in a group row's cell shows (null where it shows none).</summary>
        public object GetGroupRowEditingValue(TableGroupRow row, int columnIndex) =>
            this.GroupRowCellsEditingInfo.ContainsKey(columnIndex) && this.AllowGroupRowEditingInfo?.Invoke(row, columnIndex) != false
                ? this.GetValueForGroupRowEditingInfo?.Invoke(row, columnIndex)
                : null;

        /// <summary>The user's click on the control in a group row's cell; false where the row shows none.</summary>
        public bool ClickGroupRowCell(TableGroupRow row, int columnIndex)
        {
            if (!this.GroupRowCellsEditingInfo.TryGetValue(columnIndex, out var editing) || this.AllowGroupRowEditingInfo?.Invoke(row, columnIndex) == false)
                return false;
            var parameters = new TableCommandParameters { Row = row, ColumnIndex = columnIndex };
            if (editing.command?.CanExecute(parameters) == true)
                editing.command.Execute(parameters);
            this.PressGroupRowButton(editing, columnIndex, row);
            return true;
        }

        private void PressGroupRowButton(TableEditingInfo editingInfo, int columnIndex, TableGroupRow row)
        {
            if (editingInfo?.ControlType == ControlType.Button && !editingInfo.IsDisabled)
                this.AfterGroupRowButtonItem?.Invoke(row, columnIndex);
        }
    }
}
