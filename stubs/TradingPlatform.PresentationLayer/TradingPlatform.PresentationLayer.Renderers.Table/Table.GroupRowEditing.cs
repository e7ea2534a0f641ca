// Stand-in for the trading platform's API: a group row's editable cells (GroupRowCellsEditingInfo): whether its owner lets
// a group's cell be edited, what the cell shows, and the press of a group row's button.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public event Func<TableGroupRow, int, bool> AllowGroupRowEditingInfo
        {
            add => this._validSelectGroupRowFunction += value;
            remove => this._validSelectGroupRowFunction -= value;
        }

        public event Func<TableGroupRow, int, object> GetValueForGroupRowEditingInfo;

        public event Action<TableGroupRow, int> AfterGroupRowButtonItem;

        /// <summary>The value of a group's editable cell, asked of the owner when the group is built; null where it has none.</summary>
        private object GetGroupRowEditingValue(TableGroupRow row, int columnIndex) =>
            this.GroupRowCellsEditingInfo.ContainsKey(columnIndex) && (this._validSelectGroupRowFunction?.Invoke(row, columnIndex) ?? true)
                ? this.GetValueForGroupRowEditingInfo?.Invoke(row, columnIndex)
                : null;

        private void PressGroupRowButton(TableEditingInfo editingInfo, int columnIndex, TableGroupRow row)
        {
            if (editingInfo?.ControlType == ControlType.Button && !editingInfo.IsDisabled)
                this.AfterGroupRowButtonItem?.Invoke(row, columnIndex);
        }
    }
}
