/*
 * Runs a table panel over a StrategyManager. The manager's add, remove and change events become
 * row changes on the window's thread. The table's selection goes back to the manager, whose
 * SelectedStrategyChanged event refills the logs table and the metrics. The async timer rebuilds
 * the metrics on every tick. The context menu's fixed items are re-enabled against the current
 * selection each time it opens. Saved parameter sets live in the StrategyManagerPanelSettings
 * singleton and travel in the panel's settings as a hidden group. Initialize must run first,
 * because every field, the manager included, is created there.
 */
namespace StrategyManagerPanel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AdditionalScreens;
    using Management;
    using Service;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Renderers.Table;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;

    /// <summary>
    /// The strategy manager: a row per strategy that the platform creates from its scripts (added from the toolbar), which
    /// the context menu starts, stops, updates to the script's new version, deletes, and whose settings it copies
    /// and pastes or saves as a named set and loads; under it the selected strategy's logs and metrics, two tables that
    /// the mode popup shows or hides.
    /// </summary>
    public class StrategyManagerPanel : TablePlugin, IStrategyManagerPanel
    {
        /// <summary>
        /// The key is the text of the settings type's name, so renaming that type makes the setter
        /// below miss groups saved under the old name.
        /// </summary>
        private const string SavedParametersKey = nameof(StrategyManagerPanelSettings);

        /// <summary>
        /// The manager is created last in Initialize, after the tables and menu exist, so every
        /// handler it raises already has its targets.
        /// </summary>
        private StrategyManager manager;
        private StrategyManagerModeControl modeControl;
        private Table logs;
        private Table metrics;
        private ToolBarRenderer toolBar;
        /// <summary>
        /// These items are built once in Initialize and reused. Each menu opening only resets their
        /// Enabled flags and the load item's submenu.
        /// </summary>
        private NativeMenuItem startItem, stopItem, updateItem, deleteItem, copyItem, pasteItem, saveItem, loadItem, startAllItem, stopAllItem, updateAllItem;

        public static PluginInfo GetInfo() => new PluginInfo
        {
            Name = "StrategyManagerPanel",
            Title = loc.key("Strategy manager"),
            Group = PluginGroup.Tools,
            ShortName = "SM",
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel),
        };

        protected override TableItem AssociatedTableItem => new StrategyRow();

        protected override ToolBarRenderer TopToolBar => this.toolBar;

        /// <summary>
        /// Both visibility properties read the tables' layouts directly, so they work only after
        /// Initialize. The mode control receives this panel when it is constructed.
        /// </summary>
        public bool IsMetricsTableVisible { get => this.metrics.Layout.Visible; set => this.metrics.Layout.Visible = value; }

        public bool IsLogsTableVisible { get => this.logs.Layout.Visible; set => this.logs.Layout.Visible = value; }

        /// <summary>The saved parameter sets are kept with the panel's settings.</summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                // The hidden group is appended on every read to whatever base returns. It holds
                // the singleton's current saved sets, so they are stored with the panel's layout.
                var settings = base.Settings;
                settings.Add(new SettingItemGroup(SavedParametersKey, StrategyManagerPanelSettings.Instance.Settings) { VisibilityMode = VisibilityMode.Hidden });
                return settings;
            }
            set
            {
                base.Settings = value;
                // Base settings are applied first. The saved sets are replaced only when the
                // hidden group is present; otherwise the singleton keeps the sets it already
                // holds.
                if (value.GetItemByName(SavedParametersKey) is SettingItemGroup saved)
                    StrategyManagerPanelSettings.Instance.Settings = saved.Items;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            // TopToolBar only returns this field, so it is null until this line runs.
            this.toolBar = new ToolBarRenderer(this.Window.CreateRenderingControl(nameof(this.toolBar)));
            var addButton = this.toolBar.AddItem(new ToolBarRendererButtonItem { ContentType = ToolBarRendererButtonItemContentType.Text, Text = loc._("Add strategy") });
            addButton.OnMouseClick += this.ShowScripts;
            var modeButton = this.toolBar.AddItem(new ToolBarRendererButtonItem { ContentType = ToolBarRendererButtonItemContentType.Text, Text = loc._("Mode") });
            modeButton.OnMouseClick += this.OpenModePopup;
            this.logs = new Table(this.Window.CreateRenderingControl(nameof(this.logs)), this.Window.ClipboardManager);
            // SetColumns is given an empty item of the row type. The rows themselves arrive later
            // from the manager's events.
            this.logs.SetColumns(new StrategyLogItem());
            this.metrics = new Table(this.Window.CreateRenderingControl(nameof(this.metrics)), this.Window.ClipboardManager);
            this.metrics.SetColumns(new StrategyMetricItem());
            this.modeControl = new StrategyManagerModeControl(this);

            // Each per-row action reads the selection at click time, not when the menu was built,
            // and runs over every selected row.
            this.startItem = new NativeMenuItem { Text = loc._("Start"), Action = _ => this.ForSelected(s => s.Start()) };
            this.stopItem = new NativeMenuItem { Text = loc._("Stop"), Action = _ => this.ForSelected(s => s.Stop()) };
            this.updateItem = new NativeMenuItem { Text = loc._("Update"), Action = _ => this.ForSelected(s => this.manager.UpdateStrategy(s)) };
            this.deleteItem = new NativeMenuItem { Text = loc._("Delete"), Action = _ => this.ForSelected(s => StrategyManager.DeleteStrategy(s.Strategy)) };
            // First() needs a selected row. ShowContextMenu enables this item only when exactly
            // one row is selected.
            this.copyItem = new NativeMenuItem { Text = loc._("Copy settings"), Action = _ => this.manager.CopySettings(this.Selected.First()) };
            this.pasteItem = new NativeMenuItem { Text = loc._("Paste settings"), Action = _ => this.ForSelected(this.PasteSettings) };
            // A set is saved under the name of the row it is saved from.
            this.saveItem = new NativeMenuItem { Text = loc._("Save parameters"), Action = _ => this.ForSelected(this.SaveParameters) };
            this.loadItem = new NativeMenuItem { Text = loc._("Load parameters"), Items = new List<NativeMenuItem>() };
            this.startAllItem = new NativeMenuItem { Text = loc._("Start all"), Action = _ => this.manager.StartAll() };
            this.stopAllItem = new NativeMenuItem { Text = loc._("Stop all"), Action = _ => this.manager.StopAll() };
            this.updateAllItem = new NativeMenuItem { Text = loc._("Update all"), Action = _ => this.manager.UpdateAllStrategies() };
            // The menu lists the items in this array's order.
            this.table.ContextMenuItems.AddRange(new[] { this.startItem, this.stopItem, this.updateItem, this.deleteItem, this.copyItem, this.pasteItem, this.saveItem, this.loadItem, this.startAllItem, this.stopAllItem, this.updateAllItem });
            this.table.SelectionChanged += this.Table_SelectionChanged;

            this.manager = new StrategyManager();
            this.manager.StrategyAdded += this.Manager_StrategyAdded;
            this.manager.StrategyRemoved += this.Manager_StrategyRemoved;
            this.manager.StrategyStateChanged += this.Manager_StrategyChanged;
            this.manager.StrategySettingsChanged += this.Manager_StrategyChanged;
            this.manager.StrategyScriptUpdated += this.Manager_StrategyChanged;
            this.manager.SelectedStrategyChanged += this.Manager_SelectedStrategyChanged;
            this.manager.StrategyLogAdded += this.Manager_StrategyLogAdded;
        }

        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();
            this.UpdateMetrics();
        }

        public override void Dispose()
        {
            this.table.SelectionChanged -= this.Table_SelectionChanged;
            ((IDisposable)this.manager).Dispose();
            foreach (var item in this.table.RowsArray.Select(r => r.item?.DataObject).OfType<StrategyManagerItem>().ToList())
                item.Dispose();
            this.logs.Dispose();
            this.metrics.Dispose();
            this.toolBar.Dispose();
            base.Dispose();
        }

        /// <summary>The menu's items are offered for what is selected, with the saved sets of its script.</summary>
        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            // Selected builds a new list on every read, so it is read once here and every flag
            // below uses the same selection.
            var selected = this.Selected;
            // Start and Stop are judged per row. Example: with one running and one stopped row
            // selected, both items are enabled, and either one acts on both rows.
            this.startItem.Enabled = selected.Any(s => !s.IsRunning);
            this.stopItem.Enabled = selected.Any(s => s.IsRunning);
            this.updateItem.Enabled = selected.Any(s => s.NewVersionAvailable);
            this.deleteItem.Enabled = this.saveItem.Enabled = selected.Any();
            this.copyItem.Enabled = selected.Count == 1;
            // Paste is enabled when any selected row's key has copied settings. PasteSettings then
            // skips the rows whose key has none.
            this.pasteItem.Enabled = selected.Any(s => this.manager.HasCopiedSettings(s.Strategy.Key));
            // The offered sets belong to the first selected row's key, but choosing one applies it
            // to every selected row. With nothing selected the key is null, so the item is
            // disabled and its submenu is empty.
            var key = selected.FirstOrDefault()?.Strategy.Key;
            this.loadItem.Enabled = key != null && StrategyManagerPanelSettings.Instance.ContainsCategories(key);
            // Each submenu entry captures its own category c, so choosing an entry applies that
            // set's parameters.
            this.loadItem.Items = (key == null ? new List<Category>() : StrategyManagerPanelSettings.Instance.GetCategories(key))
                .Select(c => new NativeMenuItem { Text = c.Name, Action = _ => this.ForSelected(s => s.Strategy.Settings = c.GetParameters()) }).ToList();
            // The all-strategy items depend on the manager's state, not on the selection.
            this.startAllItem.Enabled = this.manager.HasStoppedStrategies;
            this.stopAllItem.Enabled = this.manager.HasWorkingStrategies;
            this.updateAllItem.Enabled = this.manager.HasNewVersionAvailableStrategies;
            base.ShowContextMenu(contextMenu);
        }

        private List<StrategyManagerItem> Selected => this.table.GetSelectedItems<StrategyManagerItem>();

        private void ForSelected(Action<StrategyManagerItem> action) => this.Selected.ForEach(action);

        /// <summary>
        /// Settings copied for another key are never applied, because TryGetCopiedSettings is asked
        /// with this row's own key.
        /// </summary>
        private void PasteSettings(StrategyManagerItem item)
        {
            if (this.manager.TryGetCopiedSettings(item.Strategy.Key, out var settings))
                item.Strategy.Settings = settings;
        }

        private void SaveParameters(StrategyManagerItem item)
        {
            // When AddCategory returns false, the set is written through UpdateCategory under the
            // same key and name. Example: saving row A twice leaves one set A, overwritten by the
            // second save. Two rows of the same script with the same name share one set.
            if (!StrategyManagerPanelSettings.Instance.AddCategory(item.Strategy.Key, item.CustomStrategyName, item.Strategy.Settings))
                StrategyManagerPanelSettings.Instance.UpdateCategory(item.Strategy.Key, item.CustomStrategyName, item.Strategy.Settings);
        }

        /// <summary>The platform's strategy scripts, to add a strategy of one.</summary>
        private void ShowScripts(ToolBarRendererBaseItem item) =>
            this.Window.ShowContextMenu(new NativeContextMenu(Core.Instance.Strategies.All.Select(info => new NativeMenuItem { Text = info.Name, Tag = info, Action = _ => this.manager.CreateStrategy(info) }).ToArray()));

        /// <summary>
        /// Opens the mode popup as a plugin and passes it this panel's mode control as a parameter,
        /// so every opening works on the same control.
        /// </summary>
        private void OpenModePopup(ToolBarRendererBaseItem item) => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = StrategyManagerModePopupScreen.STRATEGY_MANAGER_SELECT_MODE_POPUP_SCREEN_NAME,
            Parameters = new PluginParameters().Add("쓷", this.modeControl),
        });

        /// <summary>The selected strategy's metrics: those it reports and those of its meter.</summary>
        private void UpdateMetrics()
        {
            // The table is cleared first, so it stays empty when no strategy is selected.
            // Otherwise it is rebuilt in full on each call.
            this.metrics.ClearAll();
            var selected = this.manager?.SelectedStrategy;
            if (selected == null)
                return;
            selected.ClearMetricsList();
            // The strategy's own metrics come first, then the meter's. Each meter entry becomes a
            // StrategyMetric whose Value is the text from FormatMetricValue.
            foreach (var metric in selected.Strategy.GetMetrics().Concat(selected.MetricsList.Select(m => new StrategyMetric { Name = m.Name, Value = m.FormatMetricValue() })))
                this.metrics.AddItem(new StrategyMetricItem(metric));
        }

        /// <summary>
        /// Only the first selected row drives the logs and metrics, and an empty selection passes
        /// null.
        /// </summary>
        private void Table_SelectionChanged(object sender, EventArgs e) => this.manager.SelectStrategy(this.Selected.FirstOrDefault()?.Strategy);

        // The manager's events come from the strategies' threads: the tables are changed on the window's thread.
        private void Manager_StrategyAdded(StrategyManagerItem item) => this.Window.InvokeAsync(() => this.table.AddItem(new StrategyRow(item)));

        private void Manager_StrategyRemoved(StrategyManagerItem item) => this.Window.InvokeAsync(() =>
        {
            // The row is removed before its item is disposed. The selection is then sent again,
            // because the removed row may have been the selected one.
            this.table.RemoveTableItems<StrategyRow>(r => r.StrategyWrapper == item);
            item.Dispose();
            this.manager.SelectStrategy(this.Selected.FirstOrDefault()?.Strategy);
        });

        /// <summary>
        /// Every row is refreshed for any strategy's state, settings or script change; the item
        /// argument is not used.
        /// </summary>
        private void Manager_StrategyChanged(StrategyManagerItem item) => this.Window.InvokeAsync(() => this.table.UpdateAllItems());

        private void Manager_SelectedStrategyChanged(StrategyManagerItem item) => this.Window.InvokeAsync(() =>
        {
            this.logs.ClearAll();
            // ToArray copies the log list before the loop, since entries can be appended from
            // other threads meanwhile. A null item clears the logs and adds none.
            foreach (var log in item?.Logs.ToArray() ?? new LoggerEvent[0])
                this.logs.AddItem(new StrategyLogItem(log));
            this.UpdateMetrics();
        });

        /// <summary>
        /// The entry is appended without clearing the table.
        /// </summary>
        private void Manager_StrategyLogAdded(StrategyManagerItem item, LoggerEvent log) => this.Window.InvokeAsync(() => this.logs.AddItem(new StrategyLogItem(log)));
    }
}
