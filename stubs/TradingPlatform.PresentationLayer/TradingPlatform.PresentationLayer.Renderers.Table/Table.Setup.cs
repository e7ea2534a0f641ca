// Stand-in for the trading platform's API: a table that a panel sets up itself: its columns from an item (with saved
// column settings), its columns' filter menus handed to the panel (the events: Table.Panels.cs), keys, rows refreshed and
// columns fitted to their texts.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        /// <summary>Sets the table up anew for the item's type: its columns (and their saved settings), no rows.</summary>
        public void Initialize(TableItem item, object settings = null)
        {
            this.ClearAll();
            this.tableColumns.Clear();
            this.SetColumns(item);
            foreach (var column in this.tableColumns)
                column.FilterMenuRequested += this.OnFilterMenuRequested;
            if (settings is IList<SettingItem> columnSettings)
                this.Settings = columnSettings;
            this.Redraw();
        }

        public void UpdateDisplayedRows() => this.UpdateAllItems();

        public void ProcessKeyDown(NativeKeyEventArgs e)
        {
            if (e.Key == NativeKey.C && e.Modifiers.HasFlag(NativeModifierKeys.Control))
            {
                this.CopyAction();
                e.Handled = true;
            }
        }

        /// <summary>Fits each column's width to its header's and cells' texts.</summary>
        public void AutoWidth()
        {
            using var bitmap = new Bitmap(1, 1);
            using var graphics = Graphics.FromImage(bitmap);
            var font = Resources.Fonts.TableDefault;
            List<TableRow> rows;
            lock (this.rows)
                rows = this.rows.ToList();
            foreach (var column in this.tableColumns)
            {
                var texts = rows.Where(r => column.Index < r.Cells.Count).Select(r => r.Cells[column.Index].ToString()).Append(column.HeaderText ?? string.Empty);
                column.Width = Math.Ceiling(texts.Max(t => graphics.MeasureString(t, font).Width)) + 8;
            }
            this.Redraw();
        }

        private void OnFilterMenuRequested(TableColumn column, Point position)
        {
            List<TableRow> rows;
            lock (this.rows)
                rows = this.rows.Where(r => r is not TableGroupRow && column.Index < r.Cells.Count).ToList();
            var menu = new TableStringFilterMenu
            {
                ColumnName = column.HeaderText,
                Position = position,
                Items = rows.Select(r => r.Cells[column.Index].ToString()).Distinct().Select(v => new TableStringFilterMenuItem { Key = v, IsChecked = true }).ToList(),
            };
            menu.ValueChanged = () =>
            {
                var shown = menu.Items.Where(i => i.IsChecked).Select(i => i.Key).ToHashSet();
                foreach (var row in rows)
                    row.Visible = shown.Contains(row.Cells[column.Index].ToString());
                this.Redraw();
            };
            menu.ClearRequested = () =>
            {
                menu.Items.ForEach(i => i.IsChecked = true);
                menu.ValueChanged();
            };
            this.TableFilterMenuReady?.Invoke(menu);
        }
    }
}
