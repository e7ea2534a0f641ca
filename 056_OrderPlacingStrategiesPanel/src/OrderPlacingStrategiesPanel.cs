/*
 * Hosts a table panel that lists the platform's order placing strategies, lets the user stop or
 * remove them from a toolbar or context menu, and shows the log of the selected strategy in a
 * second table. Populate fills the table from Core.Instance.OrderPlacingStrategies.Created, and
 * column 6 of each row becomes an editable combo box whose edits go back to the row item. Stop and
 * remove run on background tasks over snapshots of the matching strategies. Button and menu states
 * are recomputed from strategy states on the async timer and when the context menu opens. The log
 * table's visibility and height are saved and restored through Settings.
 */
namespace OrderPlacingStrategiesPanel
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Threading.Tasks;
    
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Modules;
    
    using TradingPlatform.PresentationLayer;
    using TradingPlatform.PresentationLayer.Renderers;
    using TradingPlatform.PresentationLayer.Renderers.Table;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;
    using TradingPlatform.PresentationLayer.Plugins;
    
    using ToolBarRenderer = TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRenderer;
    using Table = TradingPlatform.PresentationLayer.Renderers.Table.Table;

    public partial class OrderPlacingStrategiesPanel : TablePlugin
    {
        protected override ToolBarRenderer TopToolBar => toolBar;
        private Table logs;
        private ToolBarRenderer toolBar;
        private ToolBarRendererButtonItem stopAllToolbarButton;
        private ToolBarRendererButtonItem removeAllToolbarButton;
        private ToolBarRendererButtonItem logsToolbarButton;
        private NativeMenuItem stopContextMenuItem;
        private NativeMenuItem removeContextMenuItem;
        private NativeMenuItem stopAllContextMenuItem;
        private NativeMenuItem removeAllContextMenuItem;
        /// <summary>
        /// Strategy whose NewLog event currently feeds the log table; kept so the handler can be
        /// detached when the selection changes.
        /// </summary>
        private OrderPlacingStrategy selectedOrderPlacingStrategy;
        private bool ShowLogsTable
        {
            get => logs?.Layout?.Visible == true;
            // Does nothing if the log table has no layout yet or the value is unchanged. Otherwise
            // it keeps the log table, the logs toolbar button's checked state and the top menu
            // visibility in step, then relayouts.
            set
            {
                if (logs?.Layout == null)
                    return;
                if (logs.Layout.Visible == value)
                    return;
                logs.Layout.Visible = value;
                ((ToolBarRendererImageButtonItem)logsToolbarButton).Checked = value;
                topMenu.Layout.Visible = value;
                UpdateLayout();
            }
        }

        public static PluginInfo GetInfo()
        {
            // WindowSingleton set to true in CustomProperties marks this panel as a single-window
            // plugin.
            return new PluginInfo()
            {
                Name = "OrderPlacingStrategies", Title = loc.key("Order Placing Strategies"),
                Group = PluginGroup.Tools, ShortName = "OPS", SortIndex = 40,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
                    { BrowserUsageType = BrowserUsageType.UnloadObjectsWhenClosingPage },
                CustomProperties = new Dictionary<string, object>
                {
                    { "WindowSingleton", true }
                },
            };
        }

        public override Size DefaultSize => new Size(UnitSize.Width * 3, UnitSize.Height * 2);

        protected override TableItem AssociatedTableItem => new OrderPlacingStrategyTableItem();

        /// <summary>
        /// Rebuilds the table from scratch, so calling it again does not duplicate rows; each row
        /// goes through AddRow to make its order type cell editable.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            table.ClearAll();
            foreach (var x in Core.Instance.OrderPlacingStrategies.Created)
                AddRow(table.AddItem(new OrderPlacingStrategyTableItem(x)));
        }

        /// <summary>
        /// Column 6 is the only cell made writable, as a combo box; Table_OnCellValueChanged reacts
        /// to that same index, so both must change together.
        /// </summary>
        private void AddRow(TableRow row)
        {
            var cell = row.cells[6];
            cell.ReadOnly = false;
            cell.QuickTableEditingInfo = new TableEditingInfo(){ControlType = ControlType.ComboBox};
        }

        /// <summary>
        /// Appends each new event from the selected strategy; subscribed and unsubscribed in
        /// Strategy_OnChangedProperty.
        /// </summary>
        private void SelectedStrategyLog(LoggerEvent logEvent)
        {
            logs.AddItem(new LoggerEventTableItem(logEvent));
        }

        public override void Localize()
        {
            base.Localize();
            logs?.Localize(null);
            stopContextMenuItem.Text = loc._("Stop", null, "OPS");
            removeContextMenuItem.Text = loc._("Remove", null, "OPS");
            stopAllContextMenuItem.Text = loc._("Stop All", null, "OPS");
            removeAllContextMenuItem.Text= loc._("Remove All", null, "OPS");
            stopAllToolbarButton.Text = loc._("Stop All", null, "OPS");
            removeAllToolbarButton.Text = loc._("Remove All", null, "OPS");
            logsToolbarButton.Text = loc._("Delete", null, "OPS");
        }
        const double FooterToHeaderSizeFactor = 1;
        INativeControl topMenu;
        /// <summary>
        /// Applies fixed 3-pixel side margins; the toolbar collapses to zero height when
        /// ShowToolBar is false.
        /// </summary>
        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
            if (table != null)
                table.Layout.Margin = new NativeThickness(3, 0, 3, 0);
            if (toolBar != null)
            {
                toolBar.Layout.Margin = new NativeThickness(3, NonClientMargin.Top, 3, 0);
                toolBar.Layout.VerticalAlignment = NativeVerticalAlignment.Top; 
                toolBar.Layout.Height = ShowToolBar ? 30 : 0;
            }
            if (logs != null)
                logs.Layout.Margin = new NativeThickness(3, 0, 3, 3);
        }

        /// <summary>
        /// Reports active algo logic while at least one created strategy is in the Running state.
        /// </summary>
        public override bool ContainsActiveAlgoLogic()
        {
            return Core.Instance.OrderPlacingStrategies.Created.Any(x => x.State == OrderPlacingStrategyState.Running);
        }

        /// <summary>
        /// Enables menu items from state before the menu is shown. Stop needs a running strategy.
        /// Remove needs a strategy that is neither Running nor RemoveRequired. The single-item
        /// entries look only at the selected rows, and the All entries look at every created
        /// strategy.
        /// </summary>
        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            IEnumerable<OrderPlacingStrategy> selectedItems = GetSelectedOrderPlacingStrategies();
            stopContextMenuItem.Enabled = selectedItems.Any(x => x.State == OrderPlacingStrategyState.Running);
            removeContextMenuItem.Enabled = selectedItems.Any(x => x.State != OrderPlacingStrategyState.Running && x.State != OrderPlacingStrategyState.RemoveRequired);
            stopAllContextMenuItem.Enabled = Core.Instance.OrderPlacingStrategies.Created
                .Any(x => x.State == OrderPlacingStrategyState.Running);
            removeAllContextMenuItem.Enabled = Core.Instance.OrderPlacingStrategies.Created
                .Any(x => x.State != OrderPlacingStrategyState.Running && x.State != OrderPlacingStrategyState.RemoveRequired);
            base.ShowContextMenu(contextMenu);
        }

        /// <summary>
        /// Refreshes the toolbar buttons on each timer tick with the same state rules as the
        /// context menu. The null checks cover ticks that arrive before the buttons exist.
        /// </summary>
        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();
            if(stopAllToolbarButton != null)
                stopAllToolbarButton.Enabled = Core.Instance.OrderPlacingStrategies.Created.Any(x => x.State == OrderPlacingStrategyState.Running);
            if (removeAllToolbarButton != null)
                removeAllToolbarButton.Enabled = Core.Instance.OrderPlacingStrategies.Created.Any(x => x.State != OrderPlacingStrategyState.Running && x.State != OrderPlacingStrategyState.RemoveRequired);
        }

        private void BtnStopAll_Click()
        {
            // Runs off the UI thread. ToArray fixes the set of running strategies before any
            // Cancel call changes their states.
            Task.Factory.StartNew(() =>
            {
                foreach (var strategy in Core.Instance.OrderPlacingStrategies.Created.Where(x => x.State == OrderPlacingStrategyState.Running).ToArray())
                    strategy.Cancel();
            });
        }

        private void BtnDelete_Click()
        {
            // Removes every created strategy that is not running and not in the default state,
            // after taking a snapshot with ToArray.
            Task.Factory.StartNew(() =>
            {
                foreach (var strategy in Core.Instance.OrderPlacingStrategies.Created.Where(x => x.State != OrderPlacingStrategyState.Running && x.State != default(OrderPlacingStrategyState)).ToArray())
                    strategy.Remove();
            });
        }

        private void ContextMenu_StopAll()
        {
            // Filters the selection on the UI thread before starting the task, so the background
            // loop works on a fixed array. An empty selection or no running item starts no task.
            OrderPlacingStrategy[] items = GetSelectedOrderPlacingStrategies()
                .Where(x => x.State == OrderPlacingStrategyState.Running).ToArray();
            if (!items.Any())
                return;
            Task.Factory.StartNew(() =>
            {
                foreach (var strategy in items)
                    strategy.Cancel();
            });
        }

        private void ContextMenu_RemoveAll()
        {
            // Same pattern as ContextMenu_StopAll, but keeps only selected strategies that are
            // neither Running nor RemoveRequired before calling Remove.
            OrderPlacingStrategy[] items = GetSelectedOrderPlacingStrategies()
                .Where(x => x.State != OrderPlacingStrategyState.Running && x.State != OrderPlacingStrategyState.RemoveRequired).ToArray();
            if (!items.Any())
                return;
            Task.Factory.StartNew(() =>
            {
                foreach (var strategy in items)
                    strategy.Remove();
            });
        }

        private IEnumerable<OrderPlacingStrategy> GetSelectedOrderPlacingStrategies()
        {
            // Returns an empty sequence instead of null when the table is not created, so callers
            // can use Any and Where freely.
            return table?.SelectedItems.Select(x => x.DataObject).OfType<OrderPlacingStrategy>() ?? Enumerable.Empty<OrderPlacingStrategy>();
        }

        private void AddRow(OrderPlacingStrategy model)
        {
            TableRow row = table.AddItem(new OrderPlacingStrategyTableItem(model));
            AddRow(row);
        }

        private void RemoveRow(OrderPlacingStrategy model)
        {
            // Finds the row by the model's hash code as a string, so this must match the key the
            // OrderPlacingStrategyTableItem was added under.
            table.RemoveItem(model.GetHashCode().ToString());
        }

        /// <summary>
        /// Rebinds the log table to the first selected row. It clears the old logs and detaches
        /// from the previous strategy before attaching to the new one. Otherwise an earlier
        /// strategy would keep adding its events to the table.
        /// </summary>
        private void Strategy_OnChangedProperty(object sender, EventArgs args)
        {
            logs.ClearAll();
            if (selectedOrderPlacingStrategy != null) 
                selectedOrderPlacingStrategy.NewLog -= SelectedStrategyLog;
            OrderPlacingStrategyTableItem tableTransactionItem = this.table?.SelectedItems?.FirstOrDefault() as OrderPlacingStrategyTableItem;
            if (tableTransactionItem != null && tableTransactionItem.DataObject is OrderPlacingStrategy strategy)
            {
                // Loads the history from the default time up to now before subscribing, then new
                // events come through SelectedStrategyLog.
                foreach (var logEvent in strategy.GetLogs(default, Core.Instance.TimeUtils.DateTimeUtcNow))
                    logs.AddItem(new LoggerEventTableItem(logEvent));
                selectedOrderPlacingStrategy = strategy;
                strategy.NewLog += SelectedStrategyLog;
            }
            else
                selectedOrderPlacingStrategy = null;
        }

        private void Table_OnCellValueChanged(TableItem item, int columnIndex)
        {
            // Ignores edits outside the order type combo column and rows that are not strategy
            // items.
            if (columnIndex != 6 || !(item is OrderPlacingStrategyTableItem orderPlacingTableItem))
                return;
            orderPlacingTableItem.OrderTypeChanged();
        }

        private void deleteToolbarButton_Click(ToolBarRendererBaseItem item)
        {
            BtnDelete_Click();
        }

        private void stopAllToolbarButton_Click(ToolBarRendererBaseItem item)
        {
            BtnStopAll_Click();
        }

        private void Stop_OnClick(NativeMenuItem sender)
        {
            ContextMenu_StopAll();
        }

        private void Remove_OnClick(NativeMenuItem sender)
        {
            ContextMenu_RemoveAll();
        }

        private void Delete_OnClick(NativeMenuItem sender)
        {
            BtnDelete_Click();
        }

        private void StopAll_OnClick(NativeMenuItem sender)
        {
            BtnStopAll_Click();
        }

        private void logsToolbarButton_OnClick(ToolBarRendererBaseItem item)
        {
            ShowLogsTable = !ShowLogsTable;
        }
        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;
                settings.Add(new SettingItemBoolean(LoggingKeys, ShowLogsTable) { VisibilityMode = VisibilityMode.HiddenInTable });
                // Saves the log height as a ratio of table height minus top menu height to log
                // height. The divisor is at least 5 to avoid dividing by zero. For example, a
                // table of 400, a menu of 30 and logs of 185 give 370 / 185 = 2.0.
                var logHeight = (double)((decimal)(table.Layout.Height - topMenu.Layout.Height) / (decimal)Math.Max(5, logs.Layout.Height));
                settings.Add(new SettingItemDouble(LogsHeightResizeKeys, logHeight)
                    { VisibilityMode = VisibilityMode.HiddenInTable });
                return settings;
            }
            set
            {
                // Base settings are applied first; then log visibility is restored only if that
                // item is present.
                base.Settings = value;

                var itemLoggingKeys = value.GetItemByName(LoggingKeys);
                if (itemLoggingKeys != null)
                    ShowLogsTable = (bool)itemLoggingKeys.Value;
                // A failing height restore is logged and skipped, so it cannot abort the rest of
                // the settings load.
                try
                {
                    if (value.GetItemByName(LogsHeightResizeKeys) is SettingItemDouble itemLogHeightResize)
                        ResizeLogTable((double)((SettingItem)itemLogHeightResize).Value);
                }
                catch (Exception ex)
                {
                    Core.Instance.Loggers.Log(ex);
                }
            }
        }

        /// <summary>
        /// Rebuilds the window grid with four rows and one column, all sized 100 except the second
        /// row, which is 100 times factor. A saved factor of 2.0 gives 200. A factor that
        /// IsNanOrDefault flags becomes 1.
        /// </summary>
        private void ResizeLogTable(double factor = 1)
        {
            factor = factor.IsNanOrDefault() ? 1 : factor;
            const int baseSize = 100;
            base.Window.ReinitializeGridStructure(new NativeGridDefinition()
            {
                Rows = new List<NativeGridItemDefinitionDefinition>
                {
                    new NativeGridItemDefinitionDefinition(true, baseSize),
                    new NativeGridItemDefinitionDefinition(false, (int)(baseSize * factor)),
                    new NativeGridItemDefinitionDefinition(true, baseSize),
                    new NativeGridItemDefinitionDefinition(false, baseSize),
                },
                Columns = new List<NativeGridItemDefinitionDefinition>
                {
                    new NativeGridItemDefinitionDefinition(false, baseSize),
                }
            });
        }
    }
}
