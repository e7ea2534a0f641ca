/*
 * Shows one row per trading account in a table, with eight fixed columns followed by columns built
 * from the accounts' additional info. Rows come from one platform chosen in a toolbar combo box
 * and can be narrowed to checked connections. Choosing a platform saves the table's "#80.Info"
 * setting for the old platform, rebuilds the dynamic columns from the new platform's accounts,
 * restores that platform's saved setting and repopulates the rows. The Settings property stores
 * the platform, checked connection ids, column descriptions and per-platform snapshots, and its
 * setter replays them in an order the column rebuild depends on. A map from group name to header
 * keys, built with the columns, drives context menus that copy selected rows to the clipboard as
 * tab-separated text.
 */
namespace AccountOverviewPanel
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using TradingPlatform.PresentationLayer.Renderers;
    using TradingPlatform.PresentationLayer.Renderers.Table;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;

    /// <summary>
    /// Represents a plugin that provides an overview of account information in a table format.
    /// </summary>
    public class AccountOverviewPanel : TablePlugin
    {
        /// <summary>
        /// The group name of the general information.
        /// </summary>
        private const string infoDescription = "#10.General";

        /// <summary>
        /// Represents the setting group identifier for additional information.
        /// </summary>
        private const string infoSettingGroup = "#80.Info";

        /// <summary>
        /// A dictionary that maps column indexes to additional info ids.
        /// </summary>
        private Dictionary<int, string> columnIds;

        /// <summary>
        /// A dictionary that stores setting groups by their string keys.
        /// </summary>
        private Dictionary<string, IList<SettingItem>> settingGroups;

        /// <summary>
        /// A dictionary that maps group names to the header keys of the columns within those groups.
        /// </summary>
        private Dictionary<string, HashSet<string>> columnToHiddenColumnsMap;

        /// <summary>
        /// Provides descriptions of columns for accounts.
        /// </summary>
        private List<ColumnSpec> columnDescriptions;

        /// <summary>
        /// The top toolbar renderer.
        /// </summary>
        private ToolBarRenderer topToolbar;

        /// <summary>
        /// The platform filter item.
        /// </summary>
        private ToolbarRendererComboBoxItem platformFilterItem;

        /// <summary>
        /// The connection filter toolbar renderer item.
        /// </summary>
        private ConnectionFilterToolbarRendererItem connectionFilterToolbarRendererItem;

        /// <summary>
        /// The connection id.
        /// </summary>
        private string connectionId;

        /// <summary>
        /// The account ids.
        /// </summary>
        private List<string> accountIds;

        /// <summary>
        /// The menu item used to copy table items combined.
        /// </summary>
        private NativeMenuItem copyTableItemsCombinedMenuItem;

        /// <summary>
        /// Determines whether to show the total for each items column.
        /// </summary>
        private bool ShowTotal
        {
            // Reads and writes the table's own flag, so the property keeps no state of its own;
            // both the Settings setter and the context menu toggle go through it.
            get { return table.ShowTotal; }
            set
            {
                table.ShowTotal = value;
                // The two calls after the assignment let the table pick up the changed total flag.
                table.UpdateForceUpdateColumns();
                table.BGIsDirty();
            }
        }

        /// <summary>
        /// Retrieves information about the plugin.
        /// </summary>
        /// <returns>An instance of PluginInfo containing information about the plugin.</returns>
        public static PluginInfo GetInfo()
        {
            // Asks for settings support, a panel window that accepts drops, and a custom close
            // button through the custom properties.
            return new PluginInfo
            {
                Name = $"{nameof(AccountOverviewPanel)}",
                Title = loc.key($"Account Panel"),
                Group = PluginGroup.Panels,
                ShortName = $"{nameof(AccountOverviewPanel)}",
                AllowSettings = true,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel) { AllowDrop = true, BrowserUsageType = BrowserUsageType.Panel },
                CustomProperties = new Dictionary<string, object>
                {
                    { "IsCustomCloseButton", true },
                },
            };
        }

        /// <summary>
        /// Gets the associated table item for this instance.
        /// </summary>
        protected override TableItem AssociatedTableItem => new AccountOverviewItem();

        /// <summary>
        /// Gets the default size of the panel.
        /// </summary>
        public override Size DefaultSize
        {
            // Three units wide and one unit high.
            get { return new(UnitSize.Width * 3, UnitSize.Height); }
        }

        /// <summary>
        /// Gets the top toolbar renderer.
        /// </summary>
        protected override ToolBarRenderer TopToolBar
        {
            // Null until Initialize creates the toolbar.
            get { return topToolbar; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountOverviewPanel"></see> class.
        /// </summary>
        public AccountOverviewPanel()
        {
            // columnIds maps table column indexes from 8 upward to additional-info ids;
            // RemoveColumnsFromTheTable rebuilds it and PopulateTable hands this same dictionary
            // to every AccountOverviewItem.
            columnIds = [];
            // settingGroups holds, per platform id, a one-item list with the table's "#80.Info"
            // setting captured by SaveSettings.
            settingGroups = [];
            // accountIds holds the Tag of each checked connection filter item, which
            // GetTableStringFilterMenuItem sets to a connection id; an empty list means no
            // narrowing by connection.
            accountIds = [];
            // columnToHiddenColumnsMap maps a group name to the header keys of that group's
            // columns and feeds the copy menus and OnCopyTableItems.
            columnToHiddenColumnsMap = [];
            // columnDescriptions records the header key and type of each dynamic column, so the
            // columns can be saved and rebuilt when the platform has no accounts.
            columnDescriptions = [];
        }

        /// <summary>
        /// Initializes the <see cref="AccountOverviewPanel"></see> class.
        /// </summary>
        public override void Initialize()
        {
            // The base class runs first because the code below uses table and Window.
            base.Initialize();

            AlertsAllowed = true;
            // Totals start on; a saved ShowTotal value can turn them off later through the
            // Settings setter.
            table.ShowTotal = true;

            // handle 'after edit item' event
            table.AfterEditItem += this.OnAfterEditItem;

            // handle 'process cell value before edit' event
            table.ProcessCellValueBeforeEdit += this.OnProcessCellValueBeforeEdit;

            // handle 'header context menu build' event
            table.HeaderContextMenuReady -= base.ShowHeaderContextMenu;
            // The base header menu handler is swapped for one that regroups the menu items by
            // column group.
            table.HeaderContextMenuReady += ShowTableHeaderContextMenu;

            // add top renderer
            topToolbar = new ToolBarRenderer(Window.CreateRenderingControl(nameof(topToolbar)));
            // The combo box holds platform ids and is filled in Populate.
            topToolbar.AddItem(platformFilterItem = new()
            {
                Tooltip = loc._("Filter By Platform", null, Strings.AccountOverview),
                Width = 180,
                Height = 20,
                TextCorrectionY = -2,
                Padding = 5,
            });
            topToolbar.AddItem(connectionFilterToolbarRendererItem = new ConnectionFilterToolbarRendererItem(this, Strings.ConnectionFilter) { Padding = 5 });
            topToolbar.Layout.ColumnSpan = 2;
            topToolbar.Initialize();
            // Picking a platform starts the save, rebuild and reload sequence in
            // SetConnectionFilterPlatform.
            this.platformFilterItem.ValueChanged += SetConnectionFilterPlatform;
            // Applying the connection filter recomputes accountIds and repopulates the table.
            this.connectionFilterToolbarRendererItem.AfterApply(ApplyConnectionFilter);
            this.connectionFilterToolbarRendererItem?.SetFilters();

            // add custom menu option for header context menu
            this.copyTableItemsCombinedMenuItem = new NativeMenuItem()
            {
                Text = loc._("Copy Items", null, Strings.AccountOverview),
            };
            // The item starts without children; ShowContextMenu fills it and sets its visibility
            // each time the menu opens.
            table.ContextMenuItems.Add(this.copyTableItemsCombinedMenuItem);
        }

        /// <summary>
        /// Handles the AfterEditItem event of the table.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="item">The table item.</param>
        /// <param name="columnIndex">The column index.</param>
        /// <param name="newValue">The new value.</param>
        private void OnAfterEditItem(object sender, TableItem item, int columnIndex, object newValue, int rowIndex)
        {
            // Rows of any other item type ignore edits.
            if (item is not AccountOverviewItem accountOverviewItem)
                return;

            // The item uses the column index to find which additional value to update.
            accountOverviewItem.UpdateAditionalValue(columnIndex, newValue);
        }

        /// <summary>
        /// Handles the ProcessCellValueBeforeEdit event of the table.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <param name="row">The row.</param>
        /// <returns>The processed value.</returns>
        private object OnProcessCellValueBeforeEdit(TableCell cell, TableRow row)
        {
            // Rows of other item types keep the cell's current value for editing.
            if (row.item is not AccountOverviewItem accountOverviewItem)
                return cell.Value;

            return accountOverviewItem.ProcessCellValueBeforeEdit(cell);
        }

        /// <summary>
        /// Gets a list of filter menu items for the connection filter.
        /// </summary>
        /// <returns>A list of <see cref="TableStringFilterMenuItem"></see> objects representing the filter menu items.</returns>
        private List<TableStringFilterMenuItem> GetConnectionFilterItems()
        {
            // With no platform chosen there are no connections to offer.
            if (string.IsNullOrEmpty(this.connectionId))
                return [];

            // One filter entry per connected connection whose platform id equals the chosen one,
            // checked only if accountIds already holds its id.
            return Core.Instance.Connections
                .Connected
                .Where(connection => ConnectionHelper.GetConnectionId(connection) == this.connectionId)
                .Select(connection => GetTableStringFilterMenuItem(connection))
                .ToList();
        }

        /// <summary>
        /// Populates the platform filter, the connection filter and the table.
        /// </summary>
        /// <param name="args">Optional plugin parameters.</param>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            // One combo entry per distinct platform id among connected connections; for example,
            // three connections on two platforms give two entries.
            var filterItems = Core.Instance.Connections.Connected
                .DistinctBy(connection => ConnectionHelper.GetConnectionId(connection))
                .Select(connection => new ComboItem(ConnectionHelper.GetConnectionId(connection)))
                .ToList();
            // A saved platform id is reselected when it is still present; without one the first
            // platform is taken, and the result is null when nothing is connected.
            ComboItem connectionFilterItem = string.IsNullOrEmpty(this.connectionId) ? filterItems.FirstOrDefault() : filterItems.FirstOrDefault(item => (string)item.Value == this.connectionId);
            this.platformFilterItem.Items = filterItems;
            this.platformFilterItem.SelectedItem = connectionFilterItem;
            // The connection list and the rows are then built from the current connectionId and
            // accountIds.
            this.connectionFilterToolbarRendererItem.ToolbarItem.Items = GetConnectionFilterItems();
            PopulateTable();
            this.topToolbar.BGisDirty();
        }

        /// <summary>
        /// Sets the connection filter platform.
        /// </summary>
        private void SetConnectionFilterPlatform()
        {
            string filterName = (string)platformFilterItem.SelectedItem?.Value;

            // An empty selection leaves the current platform, columns and rows unchanged.
            if (string.IsNullOrEmpty(filterName))
                return;

            // Order matters: settings are saved under the old connectionId before it changes,
            // otherwise the old platform's snapshot would be lost or filed under the new id.
            SaveSettings();
            this.connectionId = filterName;
            // Columns are rebuilt for the new platform before LoadSettings applies its snapshot,
            // so the restored setting lands on the new columns.
            RemoveColumnsFromTheTable();
            LoadSettings();
            // New filter items are checked only where their ids were in the previous accountIds.
            this.connectionFilterToolbarRendererItem.ToolbarItem.Items = GetConnectionFilterItems();
            this.connectionFilterToolbarRendererItem.SetFilters();
            // accountIds is recomputed from those checks; if none is checked it becomes empty and
            // every account of the platform is shown.
            ApplyConnectionFilter();
        }

        /// <summary>
        /// Applies the connection filter to the table.
        /// </summary>
        private void ApplyConnectionFilter()
        {
            // get the ids of the checked items from the connection filter
            this.accountIds = connectionFilterToolbarRendererItem
                .ToolbarItem.Items
                .Where(i => i.IsChecked)
                .Select(i => (string)i.Tag)
                .ToList();

            PopulateTable();
        }

        /// <summary>
        /// Populates the table with data.
        /// </summary>
        private void PopulateTable()
        {
            // Rows are cleared first so each call rebuilds the whole table.
            table.ClearAll();
            // With checked connections, accounts are matched by their ConnectionId against the
            // checked ids, whatever their platform; otherwise every account whose connection has
            // the chosen platform id is taken. For example, accountIds ["c1"] shows only the
            // accounts of connection c1.
            var accounts = accountIds.Any()
                ? Core.Instance.Accounts.Where(account => accountIds.Contains(account.ConnectionId))
                : Core.Instance.Accounts.Where(account => ConnectionHelper.GetConnectionId(account.Connection) == this.connectionId).ToList();

            foreach (var account in accounts)
            {
                AccountOverviewItem accountOverviewItem = new(account, columnIds);
                table.AddItem(accountOverviewItem);
                accountOverviewItem.Initialize();
            }
        }

        /// <summary>
        /// Rebuilds the table columns from the additional info of the accounts of the selected platform.
        /// </summary>
        private void RemoveColumnsFromTheTable()
        {
            // Only accounts of the chosen platform shape the columns; the connection filter plays
            // no part here.
            List<Account> accounts = Core.Instance.Accounts
                .Where(account => ConnectionHelper.GetConnectionId(account.Connection) == this.connectionId)
                .ToList();

            List<AdditionalInfoItem> infoItems = new();
            accounts.ForEach(account => infoItems.AddRange(account.AdditionalInfo));
            // Infos are merged across accounts and deduplicated by Id, keeping the first seen, so
            // an info shared by several accounts yields one column.
            infoItems = infoItems.DistinctBy(info => info.Id).ToList();

            // Groups are ordered by group key, which sets the left-to-right order of the dynamic
            // column groups.
            List<IGrouping<string, AdditionalInfoItem>> groups = infoItems
                .GroupBy(info => info.GroupInfo)
                .OrderBy(group => group.Key)
                .ToList();

            // Both maps are rebuilt from scratch on each call.
            columnToHiddenColumnsMap.Clear();
            columnIds.Clear();
            // With no accounts, the descriptions restored from settings are kept for AddDefaultColumns.
            if (accounts.Any())
                columnDescriptions.Clear();

            // Columns 0 to 7 are the fixed ones; every dynamic column is hidden first, so columns
            // left from the previous platform stay hidden unless reused below.
            for (int i = 8; i < table.columns.Count; i++)
                table.columns[i].Hidden = true;

            int index = 8;
            foreach (IGrouping<string, AdditionalInfoItem> group in groups)
            {
                // Infos without a group get no column.
                if (group.Key == null)
                    continue;

                // For example, "#10.Margin" becomes "Margin"; keys without the "#10." prefix stay
                // as they are.
                string groupName = GetConnectionId(group.Key);
                HashSet<string> headerKeys = new();

                foreach (AdditionalInfoItem info in group)
                {
                    // Hidden infos take neither a column nor an index.
                    if (info.Hidden)
                        continue;

                    // prefix the name with its group when another group holds an item with the same name
                    string headerKey = groups.Any(other => other != group && other.Any(otherInfo => otherInfo.NameKey == info.NameKey))
                        ? loc.key(groupName + Strings.GroupSeparator + info.NameKey)
                        : loc.key(info.NameKey);

                    // Example of the key chosen above: if groups "#10.A" and "#10.B" both hold
                    // NameKey "Limit", the keys become "A" and "B" each joined to "Limit" by
                    // Strings.GroupSeparator, while a name found in one group only keeps its bare
                    // NameKey.
                    headerKeys.Add(headerKey);
                    // The index grows by one per shown info, so columnIds keys never repeat; the
                    // table must already hold a column at each index reached.
                    columnIds.Add(index, info.Id);

                    TableColumn column = table.columns[index];
                    column.HeaderKey = headerKey;
                    column.HeaderText = loc._(headerKey, null, Strings.AccountOverview);
                    column.Visible = true;
                    column.Hidden = false;

                    // Totals are shown only for Double and Integer infos; Long infos sort
                    // numerically but get no total.
                    column.ShowTotal = info.DataType == ComparingType.Double
                        || info.DataType == ComparingType.Integer;

                    // Other data types keep the column's existing sort rule and alignment.
                    switch (info.DataType)
                    {
                        case ComparingType.Double:
                        case ComparingType.Integer:
                        case ComparingType.Long:
                            column.SortRule = AdvancedDataGridViewTextBoxColumnSortRule.Numeric;
                            column.ContentAlignment = DataGridViewContentAlignment.MiddleRight;
                            break;
                        case ComparingType.DateTime:
                            column.SortRule = AdvancedDataGridViewTextBoxColumnSortRule.DateTime;
                            break;
                    }

                    // The column definition gets the same header, visibility and total settings as
                    // the column itself.
                    TableColumnDefinition columnDefinition = table.ColumnDefinitions[index];
                    columnDefinition.HeaderKey = headerKey;
                    columnDefinition.Visible = true;
                    columnDefinition.Hidden = false;

                    columnDefinition.ShowTotal = info.DataType == ComparingType.Double
                        || info.DataType == ComparingType.Integer;

                    // Any data type other than the four listed is treated as text.
                    columnDefinition.ColumnType = info.DataType switch
                    {
                        ComparingType.Double => TableComparingType.Double,
                        ComparingType.Integer => TableComparingType.Integer,
                        ComparingType.Long => TableComparingType.Long,
                        ComparingType.DateTime => TableComparingType.DateTime,
                        _ => TableComparingType.Text,
                    };

                    // The description is kept so AddDefaultColumns can rebuild this column if the
                    // platform later has no accounts.
                    columnDescriptions.Add(new ColumnSpec(
                        table.ColumnDefinitions[index].HeaderKey,
                        table.ColumnDefinitions[index].ColumnType));
                    index++;
                }

                // Group names must stay distinct after GetConnectionId strips the prefix, because
                // Dictionary.Add throws on a repeated key.
                columnToHiddenColumnsMap.Add(groupName, headerKeys);
            }

            // The fixed columns join two groups: 0 and 3 go to the general group and 1, 2 and 4 to
            // 7 to the info group; an info-item group of the same name is extended rather than
            // replaced.
            string generalGroup = GetConnectionId(Strings.General);
            if (!columnToHiddenColumnsMap.ContainsKey(generalGroup))
                columnToHiddenColumnsMap.Add(GetConnectionId(generalGroup), new HashSet<string>());

            columnToHiddenColumnsMap[generalGroup].Add(table.columns[0].HeaderKey);
            columnToHiddenColumnsMap[generalGroup].Add(table.columns[3].HeaderKey);

            string infoGroup = GetConnectionId(Strings.Info);
            if (!columnToHiddenColumnsMap.ContainsKey(infoGroup))
                columnToHiddenColumnsMap.Add(infoGroup, new HashSet<string>());

            columnToHiddenColumnsMap[infoGroup].Add(table.columns[1].HeaderKey);
            columnToHiddenColumnsMap[infoGroup].Add(table.columns[2].HeaderKey);
            columnToHiddenColumnsMap[infoGroup].Add(table.columns[5].HeaderKey);
            columnToHiddenColumnsMap[infoGroup].Add(table.columns[6].HeaderKey);
            columnToHiddenColumnsMap[infoGroup].Add(table.columns[4].HeaderKey);
            columnToHiddenColumnsMap[infoGroup].Add(table.columns[7].HeaderKey);

            // With no accounts, the saved descriptions are used instead of info items;
            // AddDefaultColumns runs the table refresh itself, hence the early return.
            if (!accounts.Any())
            {
                AddDefaultColumns();
                return;
            }

            // The four calls let the table take up the changed headers, visibility and types.
            table.ColorColumns();
            table.UpdateForceUpdateColumns();
            table.UpdateSortedColumns();
            table.UpdateHeaderContextMenu();
        }

        /// <summary>
        /// Adds the saved column descriptions as columns to the table.
        /// </summary>
        private void AddDefaultColumns()
        {
            // Same layout as RemoveColumnsFromTheTable: columns 0 to 7 are untouched, dynamic
            // columns are hidden, then shown from index 8 in description order.
            for (int i = 8; i < table.columns.Count; i++)
                table.columns[i].Hidden = true;

            int index = 8;
            foreach (ColumnSpec info in columnDescriptions)
            {
                TableColumn column = table.columns[index];
                column.HeaderKey = loc.key(info.HeaderKey);
                column.HeaderText = loc._(info.HeaderKey, null, Strings.AccountOverview);
                column.Visible = true;
                column.Hidden = false;

                TableColumnDefinition columnDefinition = table.ColumnDefinitions[index];
                columnDefinition.HeaderKey = loc.key(info.HeaderKey);
                columnDefinition.Visible = true;
                columnDefinition.Hidden = false;
                columnDefinition.ColumnType = info.ComparingType;

                // Only Double and Integer types turn totals on; other columns keep their current
                // total flag.
                if (columnDefinition.ColumnType == TableComparingType.Double || columnDefinition.ColumnType == TableComparingType.Integer)
                {
                    column.ShowTotal = true;
                    columnDefinition.ShowTotal = true;
                }

                index++;
            }

            table.ColorColumns();
            table.UpdateForceUpdateColumns();
            table.UpdateSortedColumns();
            table.UpdateHeaderContextMenu();
        }

        /// <summary>
        /// Gets the connection identifier from the group header.
        /// </summary>
        /// <param name="groupHeader">The group header.</param>
        /// <returns>The connection identifier.</returns>
        private string GetConnectionId(string groupHeader)
        {
            // Only the "#10." prefix is removed: in "#10.General" the first '.' is at index 3, so
            // Remove(0, 4) yields "General"; "#80.Info" comes back unchanged.
            if (groupHeader.StartsWith("#10."))
            {
                int index = groupHeader.IndexOf('.');
                if (index != -1)
                    return groupHeader.Remove(0, index + 1);
            }

            return groupHeader;
        }

        /// <summary>
        /// Saves the settings of the table.
        /// </summary>
        private void SaveSettings()
        {
            // Without a platform there is no key to store the snapshot under.
            if (string.IsNullOrEmpty(this.connectionId))
                return;

            var settingsHolder = new SettingsHolder(table.Settings);

            // Only the "#80.Info" item of the table settings goes into the per-platform snapshot.
            if (settingsHolder.TryGetValue(infoSettingGroup, out SettingItem item))
            {
                // A repeated save for the same platform replaces its earlier snapshot.
                if (!settingGroups.TryAdd(this.connectionId, new List<SettingItem>() { item }))
                    settingGroups[this.connectionId] = new List<SettingItem>() { item };
            }
        }

        /// <summary>
        /// Applies the snapshot saved for connectionId as the table settings when one exists, then
        /// turns the total on for column 3 in every case.
        /// </summary>
        private void LoadSettings()
        {
            if (string.IsNullOrEmpty(this.connectionId))
                return;

            // update table settings
            if (settingGroups.TryGetValue(this.connectionId, out var value))
                table.Settings = value;

            // total amount of each items column will be visible, but can be disabled in the settings
            table.columns[3].ShowTotal = true;
        }

        /// <summary>
        /// Gets or sets the settings of the table.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;
                // ShowTotal is the one item added here that is visible, with sort index 31; the
                // others are hidden and only carry state.
                settings.Add(new SettingItemBoolean(nameof(ShowTotal), ShowTotal) { Text = loc._(Strings.ShowTotal, null, Strings.AccountOverview), SortIndex = 31 });
                settings.Add(new SettingItemString(nameof(connectionId), connectionId) { VisibilityMode = VisibilityMode.Hidden });

                List<SettingItem> columnsListSetting = new();
                foreach (ColumnSpec columnDescription in columnDescriptions)
                {
                    // Each description becomes its own group named ColumnDescriptions plus the
                    // header key, holding the key and the type as an integer; the setter reads
                    // these two back.
                    columnsListSetting.Add(new SettingItemGroup(
                        Strings.ColumnDescriptions + columnDescription.HeaderKey,
                        new List<SettingItem>()
                        {
                            new SettingItemString(Strings.HeaderKey, columnDescription.HeaderKey),
                            new SettingItemInteger(Strings.ComparingType, (int)columnDescription.ComparingType),
                        }));
                }

                settings.Add(
                    new SettingItemGroup(
                        Strings.ColumnDescriptions,
                        columnsListSetting)
                    { VisibilityMode = VisibilityMode.Hidden });

                List<SettingItem> accountIdsSetting = new();
                // The id serves as both the item name and its value.
                foreach (string accountId in accountIds)
                    accountIdsSetting.Add(new SettingItemString(accountId, accountId));

                settings.Add(
                    new SettingItemGroup(
                        Strings.Account,
                        accountIdsSetting)
                    { VisibilityMode = VisibilityMode.Hidden });

                // save settings before getting them
                SaveSettings();

                // Each stored platform snapshot, including the one SaveSettings just refreshed,
                // becomes a hidden group named by its platform id.
                List<SettingItem> settingGroups = new();
                foreach (var setting in this.settingGroups)
                    settingGroups.Add(new SettingItemGroup(setting.Key, setting.Value) { VisibilityMode = VisibilityMode.Hidden });

                SettingItemGroup settingItemGroup = new(Strings.Connection, settingGroups);
                // ShowTotal entries are stripped from the columns inside the snapshots, so the
                // saved snapshots carry no per-column total flag.
                SetHiddenColumns(settingItemGroup);
                settings.Add(settingItemGroup);

                return settings;
            }
            set
            {
                base.Settings = value;

                var settingsHolder = new SettingsHolder(value);

                if (settingsHolder.TryGetValue(nameof(ShowTotal), out SettingItem item))
                    ShowTotal = (bool)item.Value;

                // Descriptions are read before connectionId below, because
                // RemoveColumnsFromTheTable falls back to them when the platform has no accounts;
                // they are appended to the list, and a group missing either key is skipped.
                if (settingsHolder.TryGetValue(Strings.ColumnDescriptions, out item))
                    foreach (var columnDescription in new SettingsHolder(item.Value as IList<SettingItem>))
                    {
                        SettingsHolder columnDescriptionSettings = new(columnDescription.Value.Value as IList<SettingItem>);
                        if (columnDescriptionSettings.TryGetValue(Strings.HeaderKey, out SettingItem header) && columnDescriptionSettings.TryGetValue(Strings.ComparingType, out SettingItem comparingType))
                            columnDescriptions.Add(new ColumnSpec(header.GetValue<string>(), comparingType.GetValue<TableComparingType>()));
                    }

                if (settingsHolder.TryGetValue(nameof(connectionId), out item))
                {
                    // Setting connectionId rebuilds the columns at once, before accountIds and the
                    // per-platform snapshots are restored.
                    connectionId = item.GetValue<string>();
                    RemoveColumnsFromTheTable();
                }

                if (settingsHolder.TryGetValue(Strings.Account, out item))
                {
                    var ids = item.Value as IList<SettingItem>;
                    accountIds.Clear();
                    // The list is replaced, not merged; without an Account group, accountIds keeps
                    // its current contents.
                    foreach (var accountId in ids)
                        accountIds.Add((string)accountId.Value);
                }

                // Snapshots are merged in only when the Connection group was not changed manually;
                // otherwise the current table setting is saved under the current platform.
                if (settingsHolder.TryGetValue(Strings.Connection, out var connectionIdSettingItem) && connectionIdSettingItem.ValueChangingReason != SettingItemValueChangingReason.Manually)
                {
                    SetHiddenColumns(connectionIdSettingItem);
                    foreach (var setting in new SettingsHolder(connectionIdSettingItem.Value as IList<SettingItem>))
                    {
                        // Incoming snapshots overwrite any kept for the same platform id, and
                        // platforms absent from the incoming group keep theirs.
                        if (!settingGroups.TryAdd(setting.Key, setting.Value.Value as IList<SettingItem>))
                            settingGroups[setting.Key] = setting.Value.Value as IList<SettingItem>;
                    }

                    // load updated settings
                    LoadSettings();
                }
                else
                    SaveSettings();
            }
        }

        /// <summary>
        /// Removes the show total setting from the saved column settings.
        /// </summary>
        /// <param name="groupSetting">The group setting.</param>
        private void SetHiddenColumns(SettingItem groupSetting)
        {
            foreach (var setting in new SettingsHolder(groupSetting.Value as IList<SettingItem>))
            {
                foreach (var settingGroup in (setting.Value.Value as IList<SettingItem>).GetItemByName(infoSettingGroup)?.Value as IList<SettingItem>)
                {
                    var column = settingGroup.Value as IList<SettingItem>;
                    var value = column.GetItemByName(nameof(ShowTotal));
                    if (value != null)
                        column.Remove(value);
                }
            }
        }

        /// <summary>
        /// Declares a dependency on both the connected and the disconnected connection states.
        /// </summary>
        public override ConnectionDependency GetConnectionStateDependency()
        {
            return new()
            {
                Behavior = ConnectionDependencyBehavior.ConnectedAndDisconnected,
            };
        }

        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            // This application setting decides whether the copy submenu is shown and filled.
            bool useConnectionsGroup = (bool)Application.Instance.Settings.GetSettingValue(Strings.UseConnectionsGroup);
            this.copyTableItemsCombinedMenuItem.Visible = useConnectionsGroup == true;
            if (useConnectionsGroup)
            {
                List<NativeMenuItem> items = new();

                // One copy item per visible, non-hidden column; its Tag is the column so
                // GetCopyTableItems can place it in a group, and each lambda captures its own
                // column.
                foreach (var column in table.columns.Where(column => column.Visible && !column.Hidden))
                    items.Add(new() { Text = column.HeaderText, Action = (_) =>
                    {
                        this.OnCopyTableItems(column.index, null);
                    }, Tag = column });

                var copyTableItemsCombinedItems = GetCopyTableItems(items);

                // Each group gets an All entry that copies every visible column of that group,
                // using the group's menu text as the map key.
                foreach (var item in copyTableItemsCombinedItems)
                {
                    item.Items.Add(new NativeMenuSeparator());
                    item.Items.Add(new NativeMenuItem() { Text = Strings.All, Action = (_) =>
                    {
                        this.OnCopyTableItems(-1, item.Text);
                    } });
                }

                // The top-level All copies every visible column.
                this.copyTableItemsCombinedMenuItem.Items = copyTableItemsCombinedItems;
                this.copyTableItemsCombinedMenuItem.Items.Add(new NativeMenuSeparator());
                this.copyTableItemsCombinedMenuItem.Items.Add(new NativeMenuItem() { Text = Strings.All, Action = (_) =>
                    {
                        this.OnCopyTableItems(-1, null);
                    } });
            }

            // A menu titled "Connections", if present, has its items regrouped the same way.
            var connectionsMenu = contextMenu.Items.FirstOrDefault(menu => menu.Text == "Connections");
            if (connectionsMenu != null)
                connectionsMenu.Items = GetCopyTableItems(connectionsMenu.Items);

            NativeMenuItem tableSettingsMenu = new()
            {
                Text = "Table Settings",
                Items = new()
                {
                    new()
                    {
                        // Toggling goes through the ShowTotal property so that the table refresh
                        // in its setter runs.
                        Text = Strings.ShowTotal,
                        IsCheckable = true,
                        Checked = ShowTotal,
                        Action = (_) => { ShowTotal = !ShowTotal; }
                    },
                },
            };

            // Inserted before the last existing item, so the menu needs at least one item here.
            contextMenu.Items.Insert(contextMenu.Items.Count - 1, tableSettingsMenu);

            base.ShowContextMenu(contextMenu);
        }

        /// <summary>
        /// Shows the header context menu with the provided items.
        /// </summary>
        /// <param name="contextMenu">The context menu.</param>
        protected void ShowTableHeaderContextMenu(NativeContextMenu contextMenu)
        {
            // The incoming header menu is replaced by a new one whose items are the incoming items
            // regrouped by column group.
            base.ShowHeaderContextMenu(new(System.Array.Empty<NativeMenuItem>()) { Items = GetCopyTableItems(contextMenu.Items) });
        }

        /// <summary>
        /// Groups the items by the column groups.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <returns>The list of group menu items.</returns>
        private List<NativeMenuItem> GetCopyTableItems(List<NativeMenuItem> items)
        {
            // One entry per group in map order, created even when no item matches that group.
            List<NativeMenuItem> result = new();
            foreach (var column in this.columnToHiddenColumnsMap)
                result.Add(new NativeMenuItem() { Text = column.Key, Items = items.Where(item => column.Value.Contains((item.Tag as TableColumn)?.HeaderKey)).ToList() });

            return result;
        }

        /// <summary>
        /// Updates the layout of the AccountOverviewPanel.
        /// </summary>
        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
            // The table is pushed down by 30, the toolbar height set below, only while the toolbar
            // is shown.
            if (table != null)
                table.Layout.Margin = NonClientMargin.AddTop(ShowToolBar ? 30 : 0);

            if (topToolbar != null)
            {
                topToolbar.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                topToolbar.Layout.Margin = NonClientMargin;
                topToolbar.Layout.Height = 30;
                topToolbar.Padding = new NativeThickness(5, 5, 5, 5);
            }
        }

        /// <summary>
        /// Localizes the strings.
        /// </summary>
        public override void Localize()
        {
            base.Localize();
            // After the base localization, the filters are set again and the copy menu text is
            // looked up again.
            connectionFilterToolbarRendererItem?.SetFilters();
            this.copyTableItemsCombinedMenuItem.Text = loc._("Copy Items", null, Strings.AccountOverview);
        }

        /// <summary>
        /// Releases the resources used by the AccountOverviewPanel.
        /// </summary>
        public override void Dispose()
        {
            // Detaches every handler attached in Initialize before the base disposal.
            table.AfterEditItem -= this.OnAfterEditItem;
            table.ProcessCellValueBeforeEdit -= this.OnProcessCellValueBeforeEdit;
            table.HeaderContextMenuReady -= ShowTableHeaderContextMenu;
            this.platformFilterItem.ValueChanged -= SetConnectionFilterPlatform;
            this.connectionFilterToolbarRendererItem.RemoveAfterApply(ApplyConnectionFilter);
            base.Dispose();
        }

        /// <summary>
        /// Handles the copy table items event.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="connectionId">The connection id.</param>
        private void OnCopyTableItems(int index = -1, string connectionId = null)
        {
            // With no selection nothing is built and the clipboard is left as it was.
            if (table.SelectedItems.Count == 0)
                return;

            StringBuilder sb = new();
            try
            {
                // Both application settings shape each copied cell further down.
                string columnNormalizationRule = (string)Application.Instance.Settings.GetSettingValue(Strings.ColumnNormalizationRule);
                string columnNormalizationRuleSeparator = (string)Application.Instance.Settings.GetSettingValue(Strings.ColumnNormalizationRuleSeparator);
                List<int> columnIndex = new();
                // A given index copies that column only; otherwise a known group copies its
                // visible columns, and an unknown or missing group copies all visible columns, the
                // last two in display order.
                if (index != -1)
                    columnIndex.Add(index);
                else
                {
                    if (!string.IsNullOrEmpty(connectionId) && this.columnToHiddenColumnsMap.TryGetValue(connectionId, out HashSet<string> hiddenColumns))
                    {
                        // Columns are matched by header key, so a column belongs to the group
                        // whose set lists its key.
                        List<TableColumn> columns = table.columns.Where(column => hiddenColumns.Contains(column.HeaderKey)).ToList();
                        columnIndex.AddRange(columns.FindAll(t => t.Visible && !t.Hidden).OrderBy(f => f.DisplayIndex).Select(c => c.Index).ToList());
                    }
                    else
                        columnIndex.AddRange(table.columns.FindAll(t => t.Visible && !t.Hidden).OrderBy(f => f.DisplayIndex).Select(c => c.Index).ToList());
                }

                // Starts true so no tab precedes the first header; every later header is preceded
                // by one.
                bool headerAdded = true;
                for (int i = 0; i < columnIndex.Count; i++)
                {
                    var column = columnIndex[i];

                    if (!headerAdded)
                        sb.Append('\t');

                    sb.Append(table.columns[column].HeaderText);
                    headerAdded = false;
                }

                sb.Append(Environment.NewLine);

                // Only AccountOverviewItem rows are written; other selected rows are skipped
                // entirely.
                for (int j = 0; j < table.SelectedItems.Count; j++)
                {
                    if (table.SelectedItems[j] is not AccountOverviewItem item)
                        continue;

                    for (int i = 0; i < columnIndex.Count; i++)
                    {
                        var column = columnIndex[i];

                        // A column with no value and no info id is left empty, so value rows keep
                        // the header's cell count, and each cell ends with a tab.
                        if (item.TryGetAdditionalValue(column, out string value) || columnIds.TryGetValue(column, out value))
                        {
                            // Cell example: with rule "F", separator "|", account id "A1", value
                            // "42" and connection name "Demo", the cell reads
                            // F([Connection]|[Name]|<InternalName>(|<A1>|<42>|<Demo>); when the
                            // item has no additional value, the value is the info id from
                            // columnIds.
                            var platformNameComponents = new[] { $"[{Strings.Connection}]", $"[{Strings.Name}]", $"<InternalName>("
                                        , $"<{item.CurrentAccount.Id}>"
                                        , $"<{value}>"
                                        , $"<{item.CurrentAccount.Connection.Name}>" };

                            var platformName = $"{columnNormalizationRule}({string.Join(columnNormalizationRuleSeparator, platformNameComponents)})";
                            sb.Append(platformName);
                        }

                        // Every cell, the last one included, ends with a tab, so value rows end
                        // with a tab while the header row does not.
                        sb.Append('\t');
                    }

                    sb.Append(Environment.NewLine);
                }
            }
            catch (Exception e)
            {
                // Errors are logged, and whatever text was built up to that point still goes to
                // the clipboard.
                Core.Instance.Loggers.Log(e, Strings.OnCopyTableItemsFailed, LoggingLevel.Trading);
            }

            Window.ClipboardManager.SetTextToClipboard(sb.ToString());
        }

        /// <summary>
        /// Gets the table string filter menu item.
        /// </summary>
        /// <param name="connection">The account connection.</param>
        /// <returns>The table string filter menu item.</returns>
        private TableStringFilterMenuItem GetTableStringFilterMenuItem(Connection connection)
        {
            // The key is the localized connection name; IsChecked is true only when accountIds is
            // non-empty and contains the connection id.
            return new()
            {
                Key = loc.key(connection.Name),
                Tag = connection.Id,
                IsChecked = this.accountIds.Any() ? this.accountIds.Contains(connection.Id) : false,
            };
        }

        /// <summary>
        /// Represents a column description.
        /// </summary>
        private class ColumnSpec(string headerKey, TableComparingType comparingType)
        {
            /// <summary>
            /// Gets the header key of the column description.
            /// </summary>
            public string HeaderKey { get; set; } = headerKey;

            /// <summary>
            /// Represents the type of comparision to be done with items in the column.
            /// </summary>
            public TableComparingType ComparingType { get; set; } = comparingType;
        }
    }
}
