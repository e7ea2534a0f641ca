namespace CryptoBalancesPanel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using CryptoBalances;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Exporting;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
    using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
    using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using TradingPlatform.PresentationLayer.Renderers.Table;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;

    /// <summary>
    /// Represents a plugin that displays balances of cryptocurrency.
    /// </summary>
    public sealed class CryptoBalancesPanel : Plugin, ILinkable
    {
        /// <summary>
        /// Returns information about the plugin, such as its name, type, and version.
        /// </summary>
        /// <returns>The <see cref="PluginInfo"/> object containing information about the plugin.</returns>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                // These lines set the name, title, group, and short name of the plugin.
                Name = "CryptoBalancesPanel",
                Title = loc.key("Crypto Balances"),
                Group = PluginGroup.Assets,
                ShortName = "CB",

                // This line sets the help URL for the plugin, which is a link to the plugin's documentation or readme file.
                HelpURL = "https://plugins.example/CryptoBalancesPanel",

                // This block sets the window parameters for the plugin, which determines how it is displayed and how it interacts with the user interface.
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
                {
                    // This line enables drag and drop for the window.
                    AllowDrop = true,

                    // This line sets the type of browser usage allowed for the plugin.
                    BrowserUsageType = BrowserUsageType.MultipleByClick
                },

                // This line sets the sort index of the plugin, which determines its position in the list of plugins in the user interface.
                SortIndex = 20,

                CustomProperties = new Dictionary<string, object>
                {
                    // This line creates a custom property that indicates the plugin is not compatible with the optimized WPF.
                    { plugin.IsNotCompatibleWithOptimizedWpf, true }
                }
            };
        }

        /// <summary>
        /// Represents the rendering control that hosts the table.
        /// </summary>
        private IRenderingNativeControl tradingPairControl;

        /// <summary>
        /// Represents the toolbar containing settings and controls for the plugin.
        /// </summary>
        private ToolBarRenderer toolBar;

        /// <summary>
        /// Represents the combo box item for selecting the accounts mode.
        /// </summary>
        private ToolbarRendererComboBoxItem accountsModeGroup;

        /// <summary>
        /// Represents the combo box item for selecting the balance grouping mode.
        /// </summary>
        private ToolbarRendererComboBoxItem groupingModeGroup;

        /// <summary>
        /// Represents the account item for selecting the account to use with the plugin.
        /// </summary>
        private ToolBarRendererAccountItem accountsGroup;

        /// <summary>
        /// Represents the table used to display the data for the plugin.
        /// </summary>
        private Table table;

        /// <summary>
        /// Represents the current mode for displaying accounts in the crypto balances panel.
        /// </summary>
        private CryptoAccountsGroupingMode accountBalancesMode = CryptoAccountsGroupingMode.ByAccounts;

        /// <summary>
        /// Represents the current mode for grouping balances in the crypto balances panel.
        /// </summary>
        private CryptoBalanceGroupingMode balanceGroupingMode = CryptoBalanceGroupingMode.ByCurrency;

        /// <summary>
        /// Represents the context menu item for opening order history.
        /// </summary>
        private NativeMenuItem ordersHistoryMenuItem;

        /// <summary>
        /// Represents the list of crypto accounts handled by the plugin.
        /// </summary>
        private readonly List<CryptoAccount> handledAccounts;

        /// <summary>
        /// Represents the list of crypto balances grouped by a string key.
        /// </summary>
        private readonly Dictionary<string, List<CryptoAssetBalances>> handledBalances;

        /// <summary>
        /// Represents a flag indicating whether the plugin is currently in no data mode.
        /// </summary>
        private bool noDataMode;

        /// <inheritdoc/>
        public override Size DefaultSize => new (this.UnitSize.Width * 2, this.UnitSize.Height * 2);

        /// <inheritdoc/>
        protected override ToolBarRenderer TopToolBar => this.toolBar;

        /// <inheritdoc/>
        public override Account CurrentAccount
        {
            get
            {
                // Outside ByAccounts mode the panel has no single account. Reads return null and
                // writes are ignored.
                if (this.AccountsMode != CryptoAccountsGroupingMode.ByAccounts)
                {
                    return null;
                }

                return this.accountsGroup?.SelectedAccount;
            }
            set
            {
                if (this.AccountsMode != CryptoAccountsGroupingMode.ByAccounts)
                {
                    return;
                }

                // Only crypto accounts are accepted. Any other account type leaves the selection
                // unchanged.
                if (this.accountsGroup != null
                    && value is CryptoAccount)
                {
                    this.accountsGroup.SelectedAccount = value;
                }
            }
        }

        private CryptoAccountsGroupingMode AccountsMode
        {
            get => this.accountBalancesMode;

            set
            {
                // Setting the same mode again does nothing, which avoids a full table rebuild.
                if (this.accountBalancesMode == value)
                {
                    return;
                }

                this.accountBalancesMode = value;
                this.UpdateAccounts();
            }
        }

        private CryptoBalanceGroupingMode GroupingMode
        {
            get => this.balanceGroupingMode;

            set
            {
                if (this.balanceGroupingMode == value)
                {
                    return;
                }

                this.balanceGroupingMode = value;
                this.UpdateGrouping();
            }
        }

        /// <summary>
        /// Sets and gets alert data for this table.
        /// </summary>
        protected override List<AlertData> TableAlertsData
        {
            get => this.table.GetAletrsData();

            set
            {
                base.TableAlertsData = value;
                this.table.SetAlertsData(base.TableAlertsData);
            }
        }

        private bool NoDataMode
        {
            get
            {
                return this.noDataMode;
            }

            set
            {
                this.noDataMode = value;
                // Switching the mode off does not clear the glyph. Only true refreshes the glyph
                // and background.
                if (value)
                {
                    this.table.NoDataGlyph = res.no_data_glyph();
                    this.table.BGIsDirty();
                }
            }
        }

        /// <inheritdoc/>
        public override IList<SettingItem> Settings
        {
            get
            {
                IList<SettingItem> settings = base.Settings;
                settings.Add(new SettingItemGroup("Table", this.table.Settings));
                // Both modes are stored as hidden integers, so renumbering the enums changes how
                // saved layouts load.
                settings.Add(new SettingItemInteger(name.AccountsMode, (int)this.AccountsMode) { VisibilityMode = VisibilityMode.Hidden });
                settings.Add(new SettingItemInteger(name.BalanceMode, (int)this.GroupingMode) { VisibilityMode = VisibilityMode.Hidden });
                return settings;
            }

            set
            {
                IList<SettingItem> tableGroupItems = value.GetItemByName("Table")?.Value as IList<SettingItem>;
                if (tableGroupItems != null)
                {
                    this.table.Settings = tableGroupItems;
                }

                // The stored values are cast back to the enums without a range check. A missing
                // key keeps the current mode.
                this.AccountsMode = (CryptoAccountsGroupingMode)value.GetValueOrDefault((int)this.AccountsMode, name.AccountsMode);
                this.GroupingMode = (CryptoBalanceGroupingMode)value.GetValueOrDefault((int)this.GroupingMode, name.BalanceMode);

                // The base settings are applied after the table and modes are restored.
                base.Settings = value;
            }
        }

        /// <summary>
        /// Processes the specified list of settings items and assigns them to their respective visual groups.
        /// </summary>
        /// <param name="settings">The list of settings items to process.</param>
        public override void ProcessSettingsVisualGroups(IList<SettingItem> settings)
        {
            base.ProcessSettingsVisualGroups(settings);

            SettingItemVisualGroup groupVisual = new (text.Settings, 10);
            settings.ApplyVisualGroup(groupVisual, "Table", text.Settings);
            settings.ApplyVisualGroup(groupVisual, text.AccountsModeInTitle);

            SettingItemVisualGroup balancingGroupOriginal = new (loc._(text.OriginalBalancingModes, optionsMenu: text.OriginalBalancingModes), 20);
            foreach (var balancingModes in settings.GetItemsByPath("Table", text.OriginalBalancingModes))
            {
                if (balancingModes.VisibilityMode == VisibilityMode.Hidden)
                {
                    continue;
                }

                SettingItemVisualGroup group = new (loc._(balancingModes.Text, optionsMenu: text.OriginalBalancingModes), balancingModes.SortIndex, balancingGroupOriginal);

                foreach (var item in (IList<SettingItem>)balancingModes.Value)
                {
                    item.VisualGroup = group;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CryptoBalancesPanel"/> class.
        /// </summary>
        public CryptoBalancesPanel()
        {
            this.handledAccounts = new List<CryptoAccount>();
            this.handledBalances = new Dictionary<string, List<CryptoAssetBalances>>();
        }

        /// <summary>
        /// Initializes the CryptoBalancesPanel plugin with the specified parameters.
        /// </summary>
        /// <remarks>
        /// This method sets up the various components of the plugin, including the tool bar, account selector, and table.
        /// </remarks>
        public override void Initialize()
        {
            // Base method
            base.Initialize();

            // Set the flag to indicate that alerts are allowed
            this.AlertsAllowed = true;

            // Allow data export
            this.AllowDataExport = true;

            // Create the tool bar
            this.toolBar = new ToolBarRenderer(this.Window.CreateRenderingControl(nameof(this.toolBar)));
            this.toolBar.Initialize();
            this.toolBar.Padding = new NativeThickness(5, 5, 0, 5);

            this.toolBar.AddItem(
                this.accountsModeGroup = new ToolbarRendererComboBoxItem
                {
                    Width = 150,
                    Height = 20,
                    TextCorrectionY = -2,
                    Padding = 5,
                });

            this.accountsModeGroup.Items = Enum.GetValues(typeof(CryptoAccountsGroupingMode))
                .Cast<CryptoAccountsGroupingMode>()
                .Select(x => new ComboItem(x.GetDescription(), x))
                .ToList();

            this.accountsModeGroup.ValueChanged += this.OnAccountsModeGroupValueChanged;

            this.toolBar.AddItem(
                this.groupingModeGroup = new ToolbarRendererComboBoxItem
                {
                    Width = 150,
                    Height = 20,
                    TextCorrectionY = -2,
                    Padding = 5,
                });

            this.groupingModeGroup.Items = Enum.GetValues(typeof(CryptoBalanceGroupingMode))
                .Cast<CryptoBalanceGroupingMode>()
                .Select(x => new ComboItem(x.GetDescription(), x))
                .ToList();

            this.groupingModeGroup.ValueChanged += this.OnGroupingModeGroupValueChanged;

            // Add the account selector to the tool bar
            this.toolBar.AddItem(
                this.accountsGroup = new ToolBarRendererAccountItem());
            this.accountsGroup.ValueChanged += this.OnAccountsGroupValueChanged;

            // Create the rendering control for the table
            this.tradingPairControl = this.Window.CreateRenderingControl(nameof(this.tradingPairControl));

            // Create the table
            this.table = new Table(this.tradingPairControl, this.Window.ClipboardManager);
            this.table.Initialize(new CryptoBalanceTableItem(), null);
            this.table.ContextMenuReady += this.ShowContextMenu;

            // Set the function to be called when the table filter menu is ready
            this.table.TableFilterMenuReady += this.ShowFilterMenu;

            // Set the function to be called when a button is clicked in the table
            this.table.AfterButtonItem += this.OnTableAfterButtonItem;

            // Set the function to be called when the table calculates total values
            this.table.TableFormatTotal += this.OnTableFormatTotal;

            // Set the default table filter
            this.table.UpdateFilters(
                new List<ConditionBase>
                {
                    new TableAlertCondition(1, TableConditionType.Company, 0.ToString(), 0, -1, 0)
                });

            //// Set the content alignment for the editable columns
            this.table.columns[CryptoBalanceTableItem.ColumnHidden2].ContentAlignment
                        = DataGridViewContentAlignment.MiddleCenter;
            // Columns 10 and 11 are the columns that AddBalance makes editable.
            this.table.columns[CryptoBalanceTableItem.ColumnHidden1].ContentAlignment
                        = DataGridViewContentAlignment.MiddleCenter;

            // Columns 13 and 14 are the ones used for grouping below.
            this.table.NecessaryColumn1 = CryptoBalanceTableItem.ColumnConnection;
            this.table.NecessaryColumn2 = CryptoBalanceTableItem.ColumnCode;
            this.table.OnSettingsContextMenuClick += this.ShowSettings;

            //// Set the display index of the columns
            this.table.columns[CryptoBalanceTableItem.ColumnName].DisplayIndex = 0;
            // The display order puts column 14 first and column 13 second, followed by the rest in
            // index order.
            this.table.columns[CryptoBalanceTableItem.ColumnTotal].DisplayIndex = 3;
            this.table.columns[CryptoBalanceTableItem.ColumnAvailable].DisplayIndex = 4;
            this.table.columns[CryptoBalanceTableItem.ColumnReserved].DisplayIndex = 5;
            this.table.columns[CryptoBalanceTableItem.ColumnDebt].DisplayIndex = 6;
            this.table.columns[CryptoBalanceTableItem.ColumnEquity].DisplayIndex = 7;
            this.table.columns[CryptoBalanceTableItem.ColumnEquityBtc].DisplayIndex = 8;
            this.table.columns[CryptoBalanceTableItem.ColumnTotalBtc].DisplayIndex = 9;
            this.table.columns[CryptoBalanceTableItem.ColumnTotalUsd].DisplayIndex = 10;
            this.table.columns[CryptoBalanceTableItem.ColumnShare].DisplayIndex = 11;
            this.table.columns[CryptoBalanceTableItem.ColumnHidden1].DisplayIndex = 12;
            this.table.columns[CryptoBalanceTableItem.ColumnHidden2].DisplayIndex = 13;
            this.table.columns[CryptoBalanceTableItem.ColumnHidden3].DisplayIndex = 14;
            this.table.columns[CryptoBalanceTableItem.ColumnConnection].DisplayIndex = 2;
            this.table.columns[CryptoBalanceTableItem.ColumnCode].DisplayIndex = 1;

            // Update the sorted columns
            this.table.UpdateSortedColumns();

            // Enable the table's ShowTotal flag
            this.table.ShowTotal = true;

            // Add the context menu item to the table
            this.table.ContextMenuItems.Add(
                this.ordersHistoryMenuItem = new NativeMenuItem
                {
                    Text = loc.key(text.OpenOrdersHistory),
                });

            // Register the selection changed event handler
            this.table.SelectionChanged += this.OnTableOnSelectionChanged;
            this.RegisterService<LinkingPluginService>();
        }

        /// <inheritdoc/>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            // Enable the no data mode if there are no crypto accounts
            this.NoDataMode = !Core.Instance.Accounts.Any(x => x is CryptoAccount);
            // The table is resorted only when at least one crypto account exists.
            if (!this.NoDataMode)
            {
                this.table.Resort();
            }

            // Set the value of the accountsModeGroup combo box to the current value
            this.accountsModeGroup.SetValue(this.AccountsMode);

            // Set the value of the groupingModeGroup combo box to the current value
            this.groupingModeGroup.SetValue(this.GroupingMode);

            // Populate the account selector
            this.accountsGroup.Populate();

            // Update the handled accounts and the tool bar items
            this.UpdateAccounts();
        }

        /// <inheritdoc/>
        protected override void OnLayoutUpdated()
        {
            // Base method
            base.OnLayoutUpdated();

            // A visible toolbar takes 30 units, and the table is pushed down by the same amount.
            int toolBarHeight = this.ShowToolBar ? 30 : 0;

            if (this.toolBar != null)
            {
                this.toolBar.Layout.Margin = this.NonClientMargin;
                this.toolBar.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                this.toolBar.Layout.Height = toolBarHeight;
            }

            if (this.table != null)
            {
                this.table.Layout.Margin = this.NonClientMargin.AddTop(toolBarHeight);
            }
        }

        /// <inheritdoc/>
        public override void OnAsyncTimer()
        {
            // In ByAccounts mode nothing is refreshed until a crypto account is selected.
            if (this.AccountsMode == CryptoAccountsGroupingMode.ByAccounts
                && this.CurrentAccount is not CryptoAccount)
            {
                return;
            }

            this.table.UpdateAllItems(false, null);
            // The tick task is started without waiting, so the timer callback returns at once.
            _ = this.table.OnTickAsync();
        }

        /// <inheritdoc/>
        public override void Localize()
        {
            // Base method.
            base.Localize();

            if (this.table != null)
            {
                // Localize the table.
                this.table.Localize(this.PluginInfo.FolderName);

                // Localize the no data message and comment.
                this.table.NoDataMessage = loc._(text.NoDataMessage, optionsMenu: text.OriginalBalancingModes);
                this.table.NoDataComment = loc._(text.NoDataComment, optionsMenu: text.OriginalBalancingModes);
            }
        }

        /// <inheritdoc/>
        public override void OnThemeChanged()
        {
            // Base method.
            base.OnThemeChanged();

            // Update the theme for the account selector.
            this.accountsGroup?.OnThemeChanged();

            // Update the table to reflect the no data mode.
            this.NoDataMode = this.NoDataMode;
        }

        /// <inheritdoc/>
        public override void OnKeyDown(NativeKeyEventArgs ev)
        {
            // Notify the table that a key has been pressed.
            this.table?.ProcessKeyDown(ev);

            // Base method.
            base.OnKeyDown(ev);
        }

        /// <inheritdoc/>
        protected override ExporterData GetExportData()
        {
            return this.table.GetExpoprterData();
        }

        /// <inheritdoc/>
        public override void Dispose()
        {
            if (this.accountsModeGroup != null)
            {
                this.accountsModeGroup.ValueChanged -= this.OnAccountsModeGroupValueChanged;
            }

            if (this.groupingModeGroup != null)
            {
                this.groupingModeGroup.ValueChanged -= this.OnGroupingModeGroupValueChanged;
            }

            if (this.accountsGroup != null)
            {
                this.accountsGroup.ValueChanged -= this.OnAccountsGroupValueChanged;
            }

            this.toolBar?.Dispose();
            // The table is assumed to exist here, since Dispose dereferences it without a null
            // check.
            this.table.SelectionChanged -= this.OnTableOnSelectionChanged;

            // Every handled account is unsubscribed so that account events cannot reach the
            // disposed panel.
            foreach (var account in this.handledAccounts)
            {
                account.BalanceUpdated -= this.OnAccountBalanceUpdated;
            }

            base.Dispose();
        }

        private void UpdateTable()
        {
            // Rows, event subscriptions and groups are reset together so a balance is never listed
            // or counted twice after the account or mode changes.
            this.table.ClearAll();
            // The handler is unsubscribed before the list is cleared. A stale subscription would
            // keep adding rows from accounts no longer shown.
            foreach (var account in this.handledAccounts)
            {
                account.BalanceUpdated -= this.OnAccountBalanceUpdated;
            }

            this.handledAccounts.Clear();
            this.handledBalances.Clear();

            if (this.AccountsMode == CryptoAccountsGroupingMode.ByAccounts)
            {
                // In ByAccounts mode only the selected account is loaded, and it must be a crypto
                // account. Otherwise the table stays empty.
                if (this.CurrentAccount is CryptoAccount account)
                {
                    this.UpdateAccounts(account);
                }
            }
            else
            {
                // Every other mode loads every crypto account known to the core.
                foreach (var account in Core.Instance.Accounts.OfType<CryptoAccount>())
                {
                    this.UpdateAccounts(account);
                }
            }
        }

        /// <summary>
        /// Adds a row for the specified balance to the table and registers it in its group.
        /// </summary>
        /// <param name="balance">The balance to add.</param>
        /// <param name="account">The account that holds the balance.</param>
        private void AddBalance(CryptoAssetBalances balance, CryptoAccount account)
        {
            var item = new CryptoBalanceTableItem(balance, account);
            TableRow row = this.table.AddItem(item);

            // Only cells 10 and 11 are editable, using numeric up-down controls.
            row.cells[10].ReadOnly = false;
            row.cells[10].QuickTableEditingInfo = new TableEditingInfo { ControlType = ControlType.NumericUpDown };
            row.cells[11].ReadOnly = false;
            row.cells[11].QuickTableEditingInfo = new TableEditingInfo { ControlType = ControlType.NumericUpDown };

            // The group map is updated before the table regroups, so the share totals already
            // include the new row.
            this.UpdateGrouping(balance);
            this.table.Regroup();
        }

        /// <inheritdoc/>
        public override ConnectionDependency GetConnectionStateDependency()
        {
            return new ConnectionDependency { Behavior = ConnectionDependencyBehavior.NoDependency };
        }

        private void OnTableAfterButtonItem(TableItem item, int column)
        {
            // Only button clicks in the editable columns 10 and 11 are processed.
            if (column is not (10 or 11))
            {
                return;
            }

            _ = item.DataObject as CryptoAssetBalances;
        }

        private string OnTableFormatTotal(double total, int column, TableGroupRow group)
        {
            string FormatValue(int precision)
            {
                return total.ToString("F" + precision) + " $";
            }

            switch (column)
            {
                case CryptoBalanceTableItem.ColumnTotal:
                case CryptoBalanceTableItem.ColumnAvailable:
                case CryptoBalanceTableItem.ColumnReserved:
                case CryptoBalanceTableItem.ColumnDebt:
                case CryptoBalanceTableItem.ColumnEquity:
                    // Columns 1 to 5 show a total only on group rows. The grand total row stays
                    // blank for them.
                    return group == null ? string.Empty : total.FormatPriceWithMaxPrecision();
                case CryptoBalanceTableItem.ColumnEquityBtc:
                case CryptoBalanceTableItem.ColumnTotalBtc:
                    // Columns 6 and 7 are formatted as dollar amounts with five decimals, and
                    // column 8 with two. For example, 12.3 in column 8 gives "12.30 $".
                    return FormatValue(5);
                case CryptoBalanceTableItem.ColumnTotalUsd:
                    return FormatValue(2);
                case CryptoBalanceTableItem.ColumnShare:
                    if (group == null)
                    {
                        return string.Empty;
                    }

                    // The group value must match a key in handledBalances, that is an ISO code or
                    // a connection name for the current grouping mode. A group with no matching
                    // key shows an empty cell.
                    if (!this.handledBalances.TryGetValue(group.GroupValue, out var balances))
                    {
                        return string.Empty;
                    }

                    // The overall total is recomputed for every group row on each format call. So
                    // each share sums to one only while handledBalances holds the same balances
                    // the table shows.
                    var totalUSD = this.handledBalances.Values.SelectMany(x => x).Sum(x => x.TotalInUSD);
                    var value = balances.Sum(x => x.TotalInUSD);

                    // Share of the group in the USD total of every tracked balance, e.g. 250 of
                    // 1000 gives 0.25 before formatting. A zero overall total gives a share of 0,
                    // as a row's share does.
                    return (totalUSD == 0 ? 0 : value / totalUSD).ToString(text.BalancingFormat);
            }

            return total.FormatPriceWithMaxPrecision();
        }

        private void OnAccountsGroupValueChanged()
        {
            this.UpdateTable();
            base.UpdateTitle();
        }

        private void OnTableOnSelectionChanged(object sender, EventArgs e)
        {
            // Return if the ordersHistoryMenuItem is null
            if (this.ordersHistoryMenuItem == null)
            {
                return;
            }

            // Select the first selected item in the table
            if (this.table?.SelectedItems?.FirstOrDefault() is CryptoBalanceTableItem item
                && item.DataObject is CryptoAssetBalances balance)
            {
                // Create a list of symbols filtered by the current account and the asset of the selected balance
                var symbols = Core.Instance.Symbols
                    .Where(j => j.ConnectionId == balance.Connection?.Id
                                && ((j.QuotingCurrency != null && balance.Asset == j.QuotingCurrency)
                                || (j.Product != null && balance.Asset == j.Product)))
                    .ToList();

                // Enable the ordersHistoryMenuItem if at least one symbol is found
                this.ordersHistoryMenuItem.Enabled = symbols.Count > 0;

                // Set the ordersHistoryMenuItem items to an empty list
                this.ordersHistoryMenuItem.Items = new List<NativeMenuItem>();

                // Add the symbols to the ordersHistoryMenuItem items
                foreach (var symbol in symbols)
                {
                    this.ordersHistoryMenuItem.Items.Add(new NativeMenuItem
                    {
                        Text = symbol.Name,
                        Action = (_) =>
                        {
                            // Choosing a symbol publishes it to the linked panels.
                            this.PublishLinking(LinkingScope.Symbol, symbol);
                        }
                    });
                }
            }
        }

        private void OnAccountBalanceUpdated(object sender, CryptoAccountEventArgs e)
        {
            // Only updates with the Time reason add a row. Each such update appends a new row and
            // a group entry, and never replaces an existing one.
            if (e.Reason == AccountBalanceEventReason.Time)
            {
                this.AddBalance(e.Balances, sender as CryptoAccount);
            }
        }

        private void OnAccountsModeGroupValueChanged()
        {
            this.AccountsMode = (CryptoAccountsGroupingMode)this.accountsModeGroup.SelectedItem.Value;
        }

        private void OnGroupingModeGroupValueChanged()
        {
            this.GroupingMode = (CryptoBalanceGroupingMode)this.groupingModeGroup.SelectedItem.Value;
        }

        private void UpdateTitle()
        {
            // The account selector shows only in ByAccounts mode, and the grouping selector only
            // in ByCrypto mode.
            this.accountsGroup.Visible = this.AccountsMode == CryptoAccountsGroupingMode.ByAccounts;
            this.groupingModeGroup.Visible = this.AccountsMode == CryptoAccountsGroupingMode.ByCrypto;
        }

        private void UpdateForceUpdateGrouping()
        {
            try
            {
                // The group expansion state is saved before the group column changes. The finally
                // block regroups even if a step above throws, and the catch swallows that
                // exception.
                this.table.SaveGroupsState();
                if (this.AccountsMode == CryptoAccountsGroupingMode.ByAccounts)
                {
                    // In ByAccounts mode there is no grouping (-1), and only the value columns 6
                    // to 8 are summed.
                    this.table.GroupIndex = -1;
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnTotal, false);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnAvailable, false);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnReserved, false);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnDebt, false);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnEquity, false);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnEquityBtc, true);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnTotalBtc, true);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnTotalUsd, true);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnShare, false);
                    return;
                }

                if (this.GroupingMode == CryptoBalanceGroupingMode.ByCurrency)
                {
                    // ByCurrency groups on column 14 and sorts on column 13 in ascending order.
                    this.table.GroupIndex = CryptoBalanceTableItem.ColumnCode;
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnTotal, true);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnAvailable, true);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnReserved, true);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnDebt, true);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnEquity, true);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnEquityBtc, true);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnTotalBtc, true);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnTotalUsd, true);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnShare, true);
                    this.table.SortIndex = CryptoBalanceTableItem.ColumnConnection;
                    this.table.Asc = true;
                    this.table.needResort = true;
                }
                else
                {
                    // The connection mode groups on column 13 and sorts on column 0. Columns 1 to
                    // 5 are not summed, because they hold different currencies within a group.
                    this.table.GroupIndex = CryptoBalanceTableItem.ColumnConnection;
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnTotal, false);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnAvailable, false);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnReserved, false);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnDebt, false);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnEquity, false);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnEquityBtc, true);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnTotalBtc, true);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnTotalUsd, true);
                    this.UpdateColumn(CryptoBalanceTableItem.ColumnShare, true);
                    this.table.SortIndex = CryptoBalanceTableItem.ColumnName;
                    this.table.Asc = true;
                    this.table.needResort = true;
                }
            }
            catch
            {
            }
            finally
            {
                this.table.UpdateForceUpdateColumns();
                this.table.Regroup();
            }
        }

        private void UpdateAccounts()
        {
            // When the account selector is empty in ByAccounts mode, the first crypto account is
            // selected before the table is rebuilt.
            if (this.AccountsMode == CryptoAccountsGroupingMode.ByAccounts
                && this.CurrentAccount == null)
            {
                this.CurrentAccount = Core.Instance.Accounts.FirstOrDefault(x => x is CryptoAccount);
            }

            // The order matters. The rows are loaded first, then the toolbar visibility is set,
            // then the group and total layout is applied to those rows.
            this.UpdateTable();
            this.UpdateTitle();
            this.UpdateForceUpdateGrouping();
        }

        private void UpdateGrouping()
        {
            this.UpdateTitle();
            this.UpdateForceUpdateGrouping();
            // The groups must be cleared before the rebuild. Otherwise the old keys would keep
            // their balances and the shares would be counted twice.
            this.handledBalances.Clear();

            // The groups are rebuilt from every balance of the handled accounts. The table rows
            // are not touched here, only the map used for share totals.
            foreach (var balance in this.handledAccounts.SelectMany(x => x.Balances))
            {
                this.UpdateGrouping(balance);
            }
        }

        private void UpdateGrouping(CryptoAssetBalances balance)
        {
            // The key is the asset ISO code or the connection name, matching the column that
            // UpdateForceUpdateGrouping groups by (14 or 13). If the two disagree, the share
            // column goes blank.
            var group = this.GroupingMode == CryptoBalanceGroupingMode.ByCurrency
                ? balance.Asset.IsoCode : balance.Connection.Name;

            // A new key gets its own list on first use. Later balances with the same key are
            // appended to it, and duplicates are not filtered.
            if (!this.handledBalances.TryGetValue(group, out var balances))
            {
                this.handledBalances.Add(group, balances = new List<CryptoAssetBalances>());
            }

            balances.Add(balance);
        }

        /// <inheritdoc/>
        public LinkingState LinkingState => this.GetService<LinkingPluginService>().LinkingState;

        /// <inheritdoc/>
        public event EventHandler<LinkingEntityEventArgs> LinkingStateChanged
        {
            add => this.GetService<LinkingPluginService>().LinkingStateChanged += value;

            remove => this.GetService<LinkingPluginService>().LinkingStateChanged -= value;
        }

        private void ShowSettings()
        {
            this.ShowPanelSettings(text.Settings);
        }

        /// <summary>
        /// The account is tracked before its balances are added, so Dispose and UpdateTable can
        /// always unsubscribe it.
        /// </summary>
        private void UpdateAccounts(CryptoAccount account)
        {
            this.handledAccounts.Add(account);
            account.BalanceUpdated += this.OnAccountBalanceUpdated;
            // Balances are added in descending asset-name order. An asset with no name sorts as an
            // empty string.
            foreach (var balance in account.Balances.OrderByDescending(x => x.Asset?.Name ?? string.Empty))
            {
                this.AddBalance(balance, account);
            }
        }

        /// <summary>
        /// Enables or disables the total of a column in the balances table
        /// </summary>
        /// <param name="column">The index of the column</param>
        /// <param name="value">True to show the total, false to hide it</param>
        private void UpdateColumn(int column, bool value)
        {
            this.table.columns[column].ShowTotal = value;
            this.table.columns[column].TotalType = AdvancedDataGridViewTextBoxColumnTotalType.SumValue;
        }
    }
}
