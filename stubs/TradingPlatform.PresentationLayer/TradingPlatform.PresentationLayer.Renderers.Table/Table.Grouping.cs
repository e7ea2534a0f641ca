// Stand-in for the trading platform's API: a table's group rows (one over the rows of each value of the grouping column,
// in the groups' order, with the totals of the columns that show one), its filter (the rows that meet one of its
// conditions are hidden), a resort asked for, the alerts set on it, the columns that a panel needs, and its "Settings"
// context menu item.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        private List<ConditionBase> filters = new List<ConditionBase>();
        private List<AlertData> alertsData = new List<AlertData>();
        private Action settingsContextMenuClick;

        /// <summary>The rows are sorted again when the table next regroups or ticks.</summary>
        public bool needResort;

        public int NecessaryColumn1 { get; set; }

        public int NecessaryColumn2 { get; set; }

        /// <summary>The user chose "Settings" in the table's context menu (the item is offered once someone listens).</summary>
        public event Action OnSettingsContextMenuClick
        {
            add
            {
                if (this.settingsContextMenuClick == null)
                    this.ContextMenuItems.Add(new NativeMenuItem { Text = loc._("Settings"), Action = _ => this.settingsContextMenuClick?.Invoke() });
                this.settingsContextMenuClick += value;
            }
            remove => this.settingsContextMenuClick -= value;
        }

        public List<AlertData> GetAletrsData() => this.alertsData.ToList();

        public void SetAlertsData(List<AlertData> alertsData) => this.alertsData = alertsData?.ToList() ?? new List<AlertData>();

        /// <summary>Hides the rows that meet one of the conditions (and shows the others).</summary>
        public void UpdateFilters(List<ConditionBase> conditions)
        {
            this.filters = conditions?.ToList() ?? new List<ConditionBase>();
            this.UpdateGroupRows();
        }

        /// <summary>Applies the filter and builds the group rows anew from the rows' cells, then sorts if asked.</summary>
        private void UpdateGroupRows()
        {
            lock (this.rows)
            {
                var itemRows = this.rows.Where(r => r is not TableGroupRow).ToList();
                if (this.filters.Count > 0)
                    foreach (var row in itemRows)
                        row.Visible = !this.filters.Any(c => c.IsMet(row));
                if (this.groupIndex >= 0 || itemRows.Count != this.rows.Count)
                {
                    this.rows.Clear();
                    if (this.groupIndex < 0)
                        this.rows.AddRange(itemRows);
                    else
                    {
                        var groups = itemRows.GroupBy(r => this.GetGroupValueByRow(r, false) ?? string.Empty).OrderBy(g => g.Key, StringComparer.Ordinal);
                        foreach (var rows in this.GroupAsc ? groups : groups.Reverse())
                            this.AddGroup(rows.Key, rows.ToList());
                    }
                }
            }
            if (this.needResort)
            {
                this.needResort = false;
                this.Resort();
            }
            this.Redraw();
        }

        private void AddGroup(string value, List<TableRow> rows)
        {
            var group = new TableGroupRow(value);
            group.ChildRows.AddRange(rows);
            var shown = rows.Where(r => r.Visible).ToList();
            for (int column = 0; column < this.tableColumns.Count; column++)
            {
                if (!this.ShowTotal || !this.tableColumns[column].Definition.ShowTotal)
                {
                    group.AddCell(column == 0 ? value : null, column == 0 ? this.GetGroupText(value) : null);
                    continue;
                }
                double total = shown.Where(r => column < r.Cells.Count && r.Cells[column].Value is IConvertible and not string)
                    .Sum(r => Convert.ToDouble(r.Cells[column].Value, CultureInfo.InvariantCulture));
                group.AddCell(total, this.TableFormatTotal?.Invoke(total, column, group) ?? total.ToString(CultureInfo.InvariantCulture));
            }
            if (shown.Count > 0)
                this.rows.Add(group);
            this.rows.AddRange(rows);
        }
    }
}
