/*
 * Shows a trading account's performance for a chosen date range as a statistics table, an equity
 * chart with returns and drawdowns, and an embedded account-events sub-panel, all in one panel
 * window. RefreshStat cancels any earlier load and fetches history trades on a background task,
 * keeping only those that pass FilterObject for the selected account, then fills the asset combo.
 * Picking an asset clears the state and replays that asset's trades through an ActionThrottler
 * into LoadNewTrade. LoadNewTrade feeds both AccountPerformanceHolder and
 * AccountPerformanceCalculator and sets isDirty, which OnAsyncTimer uses to redraw. Live trades
 * from Core.TradeAdded enter the same throttler, so historical and live data share one
 * accumulation path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
using TradingPlatform.PresentationLayer.Renderers.AccountPerformanceChart;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using TradingPlatform.PresentationLayer.Exporting;

using ACPanel.Model;

namespace AccountPerformancePanel
{
    /// <summary>
    /// Owns every child renderer it creates and the sub-plugins added through AddSubPlugin; Dispose
    /// disposes those sub-plugins. ILinkable members forward to the LinkingPluginService registered
    /// in Initialize, which only allows the Account scope.
    /// </summary>
    public sealed class AccountPerformancePanel : Plugin, ILinkable
    {
        #region Properties

        /// <summary>
        /// Default height ratio of the chart row to the other grid rows; ApplyChartHeightCoeff
        /// falls back to it when given NaN or a default value.
        /// </summary>
        const double GradientDrawDownCoefficient = 2.3;
        /// <summary>
        /// Row limit for the embedded trades table, exposed in Settings with a range of 10 to
        /// 1000000.
        /// </summary>
        int maxTradesCount = 10000;

        /// <summary>
        /// Group keys stored on the statistics rows; GetNameTradeTypeForPanel maps exactly these
        /// four to localized group headers.
        /// </summary>
        const string MetricsGroup = "#10.Metrics";
        const string TotalGroup = "#20.Total";
        const string WinGroup = "#30.Win";
        const string LossGroup = "#40.Loss";

        /// <summary>
        /// Setting ShowReturns before Chart exists only stores the flag; Initialize applies the
        /// stored flag once the chart is built.
        /// </summary>
        bool showReturns = true;
        public bool ShowReturns
        {
            get => showReturns;
            set
            {
                showReturns = value;
                Chart?.SetReturnsWindowVisible(value);
            }
        }

        bool showDrawdowns = true;
        public bool ShowDrawdowns
        {
            get => showDrawdowns;
            set
            {
                showDrawdowns = value;
                Chart?.SetDrawdownsWindowVisible(value);
            }
        }

        /// <summary>
        /// Colours for positive, negative and zero values in the statistics table; set in
        /// OnThemeChanged and read by UpdateAllTabelItems.
        /// </summary>
        Color downColor, upColor, textColor;
        /// <summary>
        /// Height of the tab strip above the statistics area, matching the top margin of 22 given
        /// to the table and sub-plugins in OnLayoutUpdated.
        /// </summary>
        const int statisticsPartHeight = 22;
        const int chartHeight = 250;
        /// <summary>
        /// Replaced on every RefreshStat so a newer load cancels the token of the load still
        /// running.
        /// </summary>
        CancellationTokenSource loadTradesCTS;
        /// <summary>
        /// Recreated by ClearAll; its Asset stays null until AssetComboBox_ValueChanged sets it,
        /// and LoadNewTrade drops trades while it is null.
        /// </summary>
        AccountPerformanceHolder accountPerformanceHolder;
        /// <summary>
        /// Serialises trade processing: trades pushed from history replay and from Core.TradeAdded
        /// are handed to LoadNewTrade as its Processor.
        /// </summary>
        ActionThrottler loadTradesAction;
        DateTimeRange dateTimeRange;

        #endregion Properties

        #region Controls

        ToolbarRendererComboBoxItem rangeTypeComboBoxItem;
        ToolBarRendererLabelItem accountContentTypeLabelItem;
        ToolBarRendererButtonItem rangeFromButtonItem;
        ToolBarRendererButtonItem rangeToButtonItem;
        ToolBarRendererButtonItem exportTradesButtonItem;
        ToolbarRendererComboBoxItem assetComboBoxItem;
        AccountPerformanceCalculator performanceCalculator;
        ToolBarRenderer toolbarRenderer;
        GroupPanelTabsRenderer tabsRenderer;
        ToolBarRendererAccountItem toolbarAccountItem;
        AccountPerformanceChart Chart;
        List<IPlugin> plugins;
        Table statisticsTable;
        INativeControl horizonalSplitter;
        /// <summary>
        /// Set by LoadNewTrade and cleared by OnAsyncTimer, so many trades processed between ticks
        /// cost one redraw.
        /// </summary>
        bool isDirty;
        /// <summary>
        /// Trades of the current load; null until the first background load finishes, so
        /// Core_TradeAdded skips adding to it before then.
        /// </summary>
        List<Trade> trades;
        /// <summary>
        /// Export entries shown in ExportDataItem; each runs the handler wired to it in Initialize.
        /// </summary>
        NativeMenuItem exportTableStatisticItem, exportTableItem, exportChartItem;

        /// <summary>
        /// Registration data for the platform; the custom property marks the panel width as fixed.
        /// </summary>
        public static PluginInfo GetInfo() => new()
        {
            Name = "AccountPerformancePanel",
            Title = loc.key(LocalizationKeys.PERFORMANCE),
            Group = PluginGroup.Information,
            ShortName = "AC",
            SortIndex = 10,
            WindowParameters = new(NativeWindowParameters.Panel) { BrowserUsageType = BrowserUsageType.NotRequired, },
            CustomProperties = new() { { "IsWidthFixed", true } }
        };

        /// <summary>
        /// Reads and writes through the toolbar account selector, so the value is null before
        /// Initialize creates it.
        /// </summary>
        public override Account CurrentAccount
        {
            get => toolbarAccountItem?.SelectedAccount;
            set
            {
                if (toolbarAccountItem is not null)
                    toolbarAccountItem.SelectedAccount = value;

                if (Chart is not null)
                {
                    // PnL precision follows the account currency; with no account or no currency
                    // the chart shows two decimals.
                    if (value is not null && value.AccountCurrency is not null)
                        Chart.PnLPrecision = value.AccountCurrency.Precision;
                    else
                        Chart.PnLPrecision = 2;
                }
            }
        }

        protected override ToolBarRenderer TopToolBar => toolbarRenderer;

        /// <summary>
        /// Setting this pushes the limit straight into the trades table when the sub-panel is
        /// already attached; otherwise only the field changes.
        /// </summary>
        private int MaxTradesCount
        {
            get => maxTradesCount;
            set
            {
                maxTradesCount = value;
                if (TradesPanel is not null)
                    TradesPanel.Table.RowsLimit = value;
            }
        }

        /// <summary>
        /// Builds a new submenu on each read and adds only the export items that have been created,
        /// so before Initialize it is empty.
        /// </summary>
        protected override NativeMenuItem ExportDataItem
        {
            get
            {
                var exportSubMenu = new NativeMenuItem()
                {
                    Text = loc._(LocalizationKeys.PERFORMANCE, sourceLocale: SourceLocaleNames.ZORRO),
                    Items = new()
                };

                if (exportTableStatisticItem is not null)
                    exportSubMenu.Items.Add(exportTableStatisticItem);

                if (exportTableItem is not null)
                    exportSubMenu.Items.Add(exportTableItem);

                if (exportChartItem is not null)
                    exportSubMenu.Items.Add(exportChartItem);

                return exportSubMenu;
            }
        }

        /// <summary>
        /// Looks the sub-panel up by plugin name on each access; returns null if it has not been
        /// attached yet or is not a TablePlugin.
        /// </summary>
        private TablePlugin TradesPanel => plugins.FirstOrDefault(x => x.PluginInfo.Name == DisplayType.AccountEvents.ToString()) as TablePlugin;

        /// <summary>
        /// Twice the unit width and three times the unit height.
        /// </summary>
        public override Size DefaultSize => new Size(base.UnitSize.Width * 2, base.UnitSize.Height * 3);

        public LinkingState LinkingState => GetService<LinkingPluginService>().LinkingState;

        public event EventHandler<LinkingEntityEventArgs> LinkingStateChanged
        {
            add => GetService<LinkingPluginService>().LinkingStateChanged += value;
            remove => GetService<LinkingPluginService>().LinkingStateChanged -= value;
        }
        #endregion
        /// <summary>
        /// Builds a new dictionary on each call, so the custom entry is always the seven days up to
        /// the moment of the call in UTC. The custom entry is last, which Populate relies on when
        /// it replaces the last combo item's value.
        /// </summary>
        static Dictionary<string, DateTimeRange> GetRangeTypesDic()
        {
            return new Dictionary<string, DateTimeRange>()
            {
                {LocalizationKeys.DAY_1, new DateTimeRange(Period.DAY1, DateTimeRangeType.Current) },
                {LocalizationKeys.CUSTOM_DAY, new DateTimeRange(Period.DAY1, Period.DAY1, DateTimeRangeType.Current) },
                {LocalizationKeys.CUSTOM_WEEK, new DateTimeRange(Period.WEEK1, DateTimeRangeType.Past) },
                {LocalizationKeys.CUSTOM_MONTH, new DateTimeRange(Period.MONTH1, DateTimeRangeType.Current) },
                {LocalizationKeys.CUSTOM_MONTH_PAST, new DateTimeRange(Period.MONTH1, DateTimeRangeType.Past) },
                {LocalizationKeys.CUSTOM_RANGE, new DateTimeRange(DateTime.UtcNow.AddDays(-7), DateTime.UtcNow)}
            };
        }

        #region Methods

        /// <summary>
        /// Order matters: statusProgress must exist before anything reports status, the throttler
        /// must be running before trades are pushed, and Core.TradeAdded is hooked last so no live
        /// trade arrives before the chart and calculator exist.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Progress<T> captures the synchronization context current at construction, so reports
            // from the background load go back to that context when one exists.
            statusProgress = new Progress<string>(Status);

            // The default range is the first dictionary entry; it is a separate instance from the
            // values placed in the range combo below.
            dateTimeRange = GetRangeTypesDic().Values.First();

            ApplyChartHeightCoeff(GradientDrawDownCoefficient);

            AllowDataExport = true;

            // The statistic-report item runs ExpotrChart_ClickHandle, which exports the calculator
            // series; the table item exports the statistics table; the chart item exports the
            // trades sub-panel table.
            exportTableStatisticItem = new NativeMenuItem()
            {
                Action = this.ExpotrChart_ClickHandle,
            };
            exportTableItem = new NativeMenuItem()
            {
                Action = this.Exprotable_ClickHandle,
            };
            exportChartItem = new NativeMenuItem()
            {
                Action = this.ExprotDataItem_ClickHandle,
            };

            // LoadNewTrade runs for each pushed trade once Start is called; Dispose stops it
            // again.
            loadTradesAction = new ActionThrottler() { Processor = LoadNewTrade };
            loadTradesAction.Start();

            plugins = new();

            performanceCalculator = new AccountPerformanceCalculator();

            toolbarRenderer = new ToolBarRenderer(Window.CreateRenderingControl())
            {
                Padding = new(5, 5, 0, 0)
            };
            toolbarRenderer.Initialize();
            toolbarRenderer.AddItem(toolbarAccountItem = new ToolBarRendererAccountItem() { Padding = 5 });
            toolbarAccountItem.ValueChanged += this.ToolbarAccountItem_HandleOnValueChanged;

            toolbarRenderer.AddItem(rangeTypeComboBoxItem = new ToolbarRendererComboBoxItem()
            {
                Width = 95,
                Height = 20,
                TextCorrectionY = -2,
                Padding = 5
            });
            rangeTypeComboBoxItem.ValueChanged += ToolbarPeriodItem_HandleOnValueChanged;
            var items = new List<ComboItem>();
            // One combo entry per range type, keyed by its localization key and carrying its
            // DateTimeRange as the value read in ToolbarPeriodItem_HandleOnValueChanged.
            foreach (var item in GetRangeTypesDic())
            {
                var comboItem = new ComboItem(item.Key, item.Value);
                items.Add(comboItem);
            }
            rangeTypeComboBoxItem.Items = items;
            // The from/to date buttons and the export button are hidden until a custom range is
            // picked.
            toolbarRenderer.AddItem(rangeFromButtonItem = new ToolBarRendererButtonItem()
            {
                Width = 95,
                Height = 20,
                TextCorrectionY = -2,
                Padding = 5,
                ContentType = ToolBarRendererButtonItemContentType.TextAndFrame,
                FontBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor),
                Visible = false
            });
            rangeFromButtonItem.OnMouseClick += ChartFromFormat_HandleOnClick;
            toolbarRenderer.AddItem(rangeToButtonItem = new ToolBarRendererButtonItem()
            {
                Width = 95,
                Height = 20,
                TextCorrectionY = -2,
                Padding = 5,
                ContentType = ToolBarRendererButtonItemContentType.TextAndFrame,
                FontBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor),
                Visible = false
            });
            rangeToButtonItem.OnMouseClick += ChartToFormat_HandleOnClick;
            toolbarRenderer.AddItem(exportTradesButtonItem = new ToolBarRendererButtonItem()
            {
                Width = 95,
                Height = 20,
                TextCorrectionY = -2,
                Padding = 5,
                ContentType = ToolBarRendererButtonItemContentType.TextAndFrame,
                FontBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor),
                Text = loc._(LocalizationKeys.EXPORT, sourceLocale: SourceLocaleNames.ZORRO).ToUpper(),
                Visible = false
            });
            // Despite its caption, this button validates the custom range and starts a reload
            // through RangeFromToButtonItem_OnMouseClick.
            exportTradesButtonItem.OnMouseClick += RangeFromToButtonItem_OnMouseClick;
            toolbarRenderer.AddItem(assetComboBoxItem = new ToolbarRendererComboBoxItem()
            {
                Width = 95,
                Height = 20,
                TextCorrectionY = -2,
                Padding = 5
            });
            // The asset combo only becomes visible once FillAssetComboBoxItem finds more than one
            // asset.
            assetComboBoxItem.ValueChanged += AssetComboBox_ValueChanged;
            toolbarRenderer.AddItem(accountContentTypeLabelItem = new ToolBarRendererLabelItem()
            {
                Height = 16,
                HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Left,
                ForeColor = Color.FromArgb(50, 219, 135),
                Padding = 5
            });

            tabsRenderer = new GroupPanelTabsRenderer(Window.CreateRenderingControl())
            {
                AllowMovingTabs = false
            };
            tabsRenderer.Initialize();
            // The table row type is AccountPerformanceItem; FormatGroup turns stored group keys
            // into header text.
            statisticsTable = new Table(Window.CreateRenderingControl(), Window.ClipboardManager);
            statisticsTable.Initialize(new AccountPerformanceItem());
            statisticsTable.FormatGroup += GetNameTradeTypeForPanel;
            statisticsTable.SortIndex = 5;
            statisticsTable.GroupIndex = 4;
            statisticsTable.AllowSorting = false;
            statisticsTable.AllowFilter = false;
            statisticsTable.AllowHeaderContextMenu = false;
            statisticsTable.DefaultExpandGroupRow = true;
            statisticsTable.AllowColumnsReordering = false;
            statisticsTable.TextColor = textColor;
            // The statistics tab is selected at start; sub-plugin tabs added later carry their own
            // selection flag.
            var statisticTableTab = CreateTab(LocalizationKeys.PERFORMANCE, statisticsTable, true);
            tabsRenderer.AddItem(statisticTableTab);

            var initialInfo = new CreatePluginInitialInfo()
            {
                Bounds = new(100, -3000, 165, 200)
            };
            // Asks the application to open an AccountEvents panel; the callback attaches it as an
            // unselected sub-tab that filters its data with FilterObject.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = DisplayType.AccountEvents.ToString(),
                CreatePluginInitialInfo = initialInfo,
                CommandCallback = plugin => AddSubPlugin(plugin, false, FilterObject)
            });

            // The chart draws from the calculator's formatted series, so anything pushed into the
            // calculator shows on the next RedrawBuffer.
            Chart = new AccountPerformanceChart(Window.CreateRenderingControl(), performanceCalculator.ChartFormattedValuesSeries);
            Chart.OnThemeChanged();
            Chart.SetReturnsWindowVisible(ShowReturns);
            Chart.SetDrawdownsWindowVisible(ShowDrawdowns);
            Chart.ContextMenuReady += this.ShowContextMenu;

            // The splitter sits in grid row 2, between the chart in row 1 and the tabs area in row
            // 3.
            horizonalSplitter = Window.CreateSplitterControl(NativeSplitterType.Horizontal);
            horizonalSplitter.Layout.Row = 2;
            horizonalSplitter.Layout.Column = 0;
            horizonalSplitter.Layout.Margin = new(3, 0, 3, 0);
            RegisterService<LinkingPluginService>(service
                =>
            {
                service.AllowedScopes = new[] { LinkingScope.Account };
            });

            Core.Instance.TradeAdded += Core_TradeAdded;
        }

        /// <summary>
        /// Makes the clicked tab the only selected one and shows only the content in its Tag, which
        /// is either a sub-plugin window or the statistics table.
        /// </summary>
        private void ToolBarRenderer_OnClick(ToolBarRendererBaseItem item)
        {
            foreach (var itemy in tabsRenderer.Items)
            {
                if (itemy is ToolBarRendererGroupPanelItem groupPanelItem)
                {
                    groupPanelItem.Selected = itemy.Equals(item);
                    if (groupPanelItem.Tag is Plugin plugin)
                        plugin.Window.Layout.Visible = groupPanelItem.Selected;
                    if (groupPanelItem.Tag is Table table)
                        table.Layout.Visible = groupPanelItem.Selected;
                }
            }
        }

        /// <summary>
        /// Places the toolbar at the top with a height of 30, or 0 when hidden, the chart in row 1,
        /// and the tabs, statistics table and sub-plugins stacked in row 3.
        /// </summary>
        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();

            if (toolbarRenderer is not null)
            {
                toolbarRenderer.Layout.Margin = base.NonClientMargin;
                toolbarRenderer.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                toolbarRenderer.Layout.Height = ShowToolBar ? 30 : 0;
            }

            if (tabsRenderer is not null)
            {
                // This margin is computed locally and not assigned to any layout below.
                var margin = NonClientMargin.AddTop(ShowToolBar ? 30 : 0);
                margin.Bottom = chartHeight;
                tabsRenderer.Layout.Margin = new(3, 3, 3, 0);
                tabsRenderer.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                tabsRenderer.Layout.Height = statisticsPartHeight;
                tabsRenderer.Layout.Row = 3;
            }

            if (statisticsTable is not null)
            {
                statisticsTable.Layout.Row = 3;
                statisticsTable.Layout.Margin = new(3, 22, 3, 3);
            }

            if (Chart is not null)
            {
                Chart.Layout.Margin = new(3, 0, 3, 3);
                Chart.Layout.Row = 1;
            }

            // Every sub-plugin shares the statistics table's position so that tab switching only
            // toggles visibility.
            for (int i = 0; i < plugins.Count; i++)
            {
                plugins[i].Window.Layout.Margin = new(3, 22, 3, 3);
                plugins[i].Window.Layout.Row = 3;
            }

        }

        /// <summary>
        /// Only acts while the plugin is loading or unloading. The optional "dateTimeRange"
        /// parameter is copied, not shared, and a custom range replaces the value of the last combo
        /// entry so it can be selected.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(null);

            if (PluginState != PluginState.Loading && PluginState != PluginState.Unloading)
                return;
            var dateTimeRange = args?.GetParam("dateTimeRange") as DateTimeRange;
            if (dateTimeRange is not null)
                this.dateTimeRange = new DateTimeRange(dateTimeRange);

            if (this.dateTimeRange.RangeType == DateTimeRangeType.Custom)
                rangeTypeComboBoxItem.Items.Last().Value = this.dateTimeRange;

            // Selects the combo entry whose value compares equal to the stored range, or the first
            // entry when none does.
            rangeTypeComboBoxItem.SelectedItem = rangeTypeComboBoxItem.Items
                .FirstOrDefault(x => (DateTimeRange)x.Value == this.dateTimeRange) ??
                rangeTypeComboBoxItem.Items.FirstOrDefault();

            // An "account" parameter wins; with none and no current account the first core account
            // is picked. RefreshStat is called directly only when the current account is kept.
            var account = args?.GetParam("account") as Account;
            if (account is not null)
                toolbarAccountItem.SelectedAccount = account;
            else if (CurrentAccount is null)
                toolbarAccountItem.SelectedAccount = Core.Instance.Accounts.FirstOrDefault();
            else
                RefreshStat();
        }

        /// <summary>
        /// Adds chart ratio, date range, row limit, chart toggles and the nested settings of the
        /// statistics table and trades sub-panel to the base list.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                var list = base.Settings;
                // Current chart height relative to the statistics area; for example a 460-high
                // chart over a 178-high table and a 22-high tab strip gives 460 / 200 = 2.3.
                var height = Chart.Layout.Height / (statisticsTable.Bounds.Height + tabsRenderer.Bounds.Height);
                list.Add(new SettingItemDouble(LocalizationKeys.CHART_HEIGHT_COEFF, height) { VisibilityMode = VisibilityMode.Level2 });
                list.Add(new SettingItemRangeSelector(LocalizationKeys.DATE_AND_TIME_RANGE, dateTimeRange) { VisibilityMode = VisibilityMode.Level2 });
                list.Add(new SettingItemInteger(LocalizationKeys.MAX_TRADES_COUNTS, MaxTradesCount) { Text = loc._(LocalizationKeys.MAX_LOADING_TRADES_COUNTS, sourceLocale: SourceLocaleNames.ZORRO), Increment = 1, Minimum = 10, Maximum = 1000000 });
                list.Add(new SettingItemBoolean(LocalizationKeys.SHOW_RETURNS_GRAPH, ShowReturns) { Text = loc._(LocalizationKeys.IS_SHOW, sourceLocale: SourceLocaleNames.ZORRO) });
                list.Add(new SettingItemBoolean(LocalizationKeys.SHOW_DRAWDOWNS_GRAPH, ShowDrawdowns) { Text = loc._(LocalizationKeys.IS_SHOW, sourceLocale: SourceLocaleNames.ZORRO) });
                // Each nested group is wrapped in try so a missing sub-panel or table only leaves
                // that group out.
                try { list.Add(new SettingItemGroup(LocalizationKeys.DETAILS, statisticsTable.Settings) { VisibilityMode = VisibilityMode.Level2 }); } catch { }
                try { list.Add(new SettingItemGroup(LocalizationKeys.ACCOUNT_PERFORMANCE, TradesPanel.Settings) { VisibilityMode = VisibilityMode.Level2 }); } catch { }

                return list;
            }
            set
            {
                // Each value is applied only if present and of the expected item type; failures in
                // the chart ratio are logged and the rest still apply.
                base.Settings = value;

                try { if (value.GetItemByName(LocalizationKeys.CHART_HEIGHT_COEFF) is SettingItemDouble chartHeightItem) ApplyChartHeightCoeff((double)chartHeightItem.Value); } catch (Exception ex) { Core.Instance.Loggers.Log(ex); }
                var settings = new SettingsHolder(value);
                // The range is assigned by reference and no reload starts here; it is used by the
                // next RefreshStat.
                if (settings.TryGetValue(LocalizationKeys.DATE_AND_TIME_RANGE, out var rangeItem))
                    if (rangeItem.Value is DateTimeRange range)
                        this.dateTimeRange = range;
                if (value.GetItemByName(LocalizationKeys.SHOW_RETURNS_GRAPH) is SettingItemBoolean isShowReturns)
                    ShowReturns = (bool)isShowReturns.Value;
                if (value.GetItemByName(LocalizationKeys.SHOW_DRAWDOWNS_GRAPH) is SettingItemBoolean isShowDrawdowns)
                    ShowDrawdowns = (bool)isShowDrawdowns.Value;
                if (value.GetItemByName(LocalizationKeys.MAX_TRADES_COUNTS) is SettingItemInteger maxAccountTradesCount)
                    MaxTradesCount = (int)maxAccountTradesCount.Value;
                if (value.GetItemByName(LocalizationKeys.ACCOUNT_PERFORMANCE) is SettingItemGroup details)
                    if (details.Value is IList<SettingItem> items && TradesPanel is not null)
                        TradesPanel.Settings = items;
                if (value.GetItemByName(LocalizationKeys.DETAILS) is SettingItemGroup accoutnPerformance)
                    if (accoutnPerformance.Value is IList<SettingItem> items)
                        statisticsTable.Settings = items;
            }
        }


        /// <summary>
        /// Stops the throttler before unhooking events and disposing sub-plugins; loadTradesAction
        /// is nulled so Core_TradeAdded pushes nothing afterwards.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (loadTradesAction is not null)
            {
                loadTradesAction.Stop();
                loadTradesAction = null;
            }

            Core.Instance.TradeAdded -= Core_TradeAdded;
            if (toolbarAccountItem is not null)
                toolbarAccountItem.ValueChanged -= this.ToolbarAccountItem_HandleOnValueChanged;

            if (Chart is not null)
                Chart.ContextMenuReady -= this.ShowContextMenu;

            if (plugins is not null)
                for (int i = 0; i < plugins.Count; i++)
                {
                    if (plugins[i] is not null and Plugin plugin)
                        plugin.OnTitleChanged -= CurrentPlugin_OnTitleChanged;
                    plugins[i].Dispose();
                }
        }

        /// <summary>
        /// Texts of the chart empty state and the three export items are set here rather than at
        /// creation, so they follow the current language.
        /// </summary>
        public override void Localize()
        {
            base.Localize();

            if (Chart is not null)
            {
                Chart.NoDataMessage = loc._(LocalizationKeys.NO_DATA, sourceLocale: SourceLocaleNames.ZORRO);
                Chart.NoDataDescription = loc._(LocalizationKeys.ACCOUNT_IS_OFFLINE, sourceLocale: SourceLocaleNames.ZORRO);
            }

            if (exportTableStatisticItem is not null)
                exportTableStatisticItem.Text = loc._(LocalizationKeys.EXPORT_REPORT, sourceLocale: SourceLocaleNames.ZORRO);

            if (exportTableItem is not null)
                exportTableItem.Text = loc._(LocalizationKeys.EXPORT_TABLE, sourceLocale: SourceLocaleNames.ZORRO);

            if (exportChartItem is not null)
                exportChartItem.Text = loc._(LocalizationKeys.EXPORT_CHART, sourceLocale: SourceLocaleNames.ZORRO);
        }


        /// <summary>
        /// Account changes reload statistics, refresh the title and publish the new account to
        /// linked panels.
        /// </summary>
        private void ToolbarAccountItem_HandleOnValueChanged()
        {
            RefreshStat();
            UpdateTitle();
            PublishLinking(LinkingScope.Account, CurrentAccount);
        }

        /// <summary>
        /// Live trades not belonging to the current account are ignored; accepted ones are kept in
        /// trades and queued for LoadNewTrade.
        /// </summary>
        private void Core_TradeAdded(Trade trade)
        {
            if (!FilterObject(trade))
                return;

            trades?.Add(trade);
            loadTradesAction?.Push(trade);
        }

        /// <summary>
        /// Colours the value cells in columns 1 to 3 of the second row by sign: for example -5 gets
        /// downColor, 3 gets upColor and 0 gets textColor. Any failure, such as a table with fewer
        /// rows, is logged and ignored.
        /// </summary>
        private void UpdateAllTabelItems()
        {
            try
            {
                for (int i = 1; i <= 3; i++)
                {
                    var valueCell = statisticsTable.RowsArray[1].cells[i];

                    if (valueCell.Value is double value)
                    {

                        if (value > 0)
                            valueCell.ForeColor = upColor;
                        else if (value < 0)
                            valueCell.ForeColor = downColor;
                        else
                            valueCell.ForeColor = textColor;
                    }
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }

        }

        /// <summary>
        /// Starts a fresh load for the current account and range; any load still running has its
        /// token cancelled so its results are dropped at the next cancellation check.
        /// </summary>
        private void RefreshStat()
        {
            if (loadTradesCTS is not null)
            {
                loadTradesCTS.Cancel();
                loadTradesCTS.Dispose();
            }

            loadTradesCTS = new CancellationTokenSource();

            // Update recomputes From and To for relative ranges before they are captured.
            dateTimeRange.Update();
            var from = dateTimeRange.From;
            var to = dateTimeRange.To;
            var tocken = loadTradesCTS.Token;

            // Account, bounds and token are captured here so the background task works on a fixed
            // snapshot even if the user changes them meanwhile.
            var account = this.CurrentAccount;
            // Every sub-plugin receives the same range instance as this panel.
            foreach (var item in plugins)
                if (item is Plugin plugin)
                    plugin.Populate(new PluginParameters("dateTimeRange", dateTimeRange));

            /* perform statistics in new Task */
            Task.Factory.StartNew(() =>
            {
                // Clearing first means a load for a missing or deleted account leaves an empty
                // panel.
                ClearAll();

                if (account is null || account.State == BusinessObjectState.Deleted)
                    return;

                if (tocken.IsCancellationRequested)
                    return;

                // Download progress from GetTrades is turned into a status line on the toolbar
                // label.
                var progress = new Progress<float>((a) => statusProgress.Report($"{LocalizationKeys.LOADING_1}{a:C2}"));

                var res = Core.Instance.GetTrades(
                                   new TradesHistoryRequestParameters()
                                   {
                                       From = from,
                                       To = to,
                                       CancellationToken = tocken,
                                       Progress = progress
                                   }, account.ConnectionId).Where(this.FilterObject);

                // Checked again after the download so a superseded load never replaces trades.
                if (tocken.IsCancellationRequested)
                    return;

                trades = res.ToList();

                // The trades sub-panel receives the loaded list under the "DateTime" key.
                TradesPanel?.Populate(new PluginParameters("DateTime", trades));
                FillAssetComboBoxItem();
            }, tocken);
        }

        /// <summary>
        /// Builds one combo entry per distinct asset id among the loaded trades, taking the asset
        /// from NetPnl, or from GrossPnl when NetPnl is null. The previously selected asset id is
        /// kept across reloads when it still occurs.
        /// </summary>
        private void FillAssetComboBoxItem()
        {
            statusProgress.Report(LocalizationKeys.FILLING_AMMOUNT_DATA);

            var assets = trades
                .Select(t => t.NetPnl?.Asset ?? t.GrossPnl?.Asset)
                .Where(t => t is not null)
                .GroupBy(a => a.Id)
                .Select(a => a.First()).ToArray();

            var lastAssetId = assetComboBoxItem.SelectedItem?.Value as string;
            ComboItem lastComboItem = null;
            List<ComboItem> comboItems = new List<ComboItem>();
            foreach (var asset in assets)
            {
                var comboItem = new ComboItem(asset.Name, asset.Id);
                comboItems.Add(comboItem);
                if (asset.Id == lastAssetId)
                    lastComboItem = comboItem;
            }
            assetComboBoxItem.Items = comboItems;
            // With a single asset the combo stays hidden, as there is nothing to choose.
            assetComboBoxItem.Visible = assetComboBoxItem.Items.Count > 1;

            // When the previous asset is found but is not the selected entry, the asset reload
            // runs directly; otherwise the selection is set to that asset or to the first entry.
            if (lastComboItem is not null && assetComboBoxItem.SelectedItem != lastComboItem)
                AssetComboBox_ValueChanged();
            else
                assetComboBoxItem.SelectedItem = lastComboItem ?? assetComboBoxItem.Items.FirstOrDefault();
        }

        /// <summary>
        /// Processor of the throttler. Trades arriving while no asset is chosen are not processed;
        /// instead the asset combo is refilled. Trades of other assets are skipped.
        /// </summary>
        private void LoadNewTrade(Trade trade)
        {
            if (accountPerformanceHolder.Asset is null)
            {
                FillAssetComboBoxItem();
                return;
            }

            var aId = accountPerformanceHolder.Asset.Id;
            var tId = trade.NetPnl?.Asset.Id ?? trade.GrossPnl?.Asset.Id;

            if (aId != tId) return;

            // The first trade of a run adds a zero point at its own time so the chart starts from
            // zero balance.
            if (!performanceCalculator.IsInitialized)
            {
                Chart.StartBalance = 0;
                performanceCalculator.Push(trade.DateTime, 0, 0, 0);
            }

            accountPerformanceHolder.Push(trade);
            // The calculator receives the running totals after this trade: cumulative impact,
            // returns and current drawdown.
            performanceCalculator.Push(trade.DateTime, accountPerformanceHolder.Total.SumImpact.Value,
                accountPerformanceHolder.Retuns, accountPerformanceHolder.Drawdown.Value);
            Chart.MaximalDrawdown = accountPerformanceHolder.Drawdown.Max;
            Chart.AverageDrawdown = 0;

            isDirty = true;
        }

        /// <summary>
        /// Picking a range stores it as the current one; relative ranges reload at once, while a
        /// custom range only updates the date buttons and waits for the button that calls
        /// RangeFromToButtonItem_OnMouseClick.
        /// </summary>
        private void ToolbarPeriodItem_HandleOnValueChanged()
        {
            var dateTimeRange = rangeTypeComboBoxItem.SelectedItem.Value as DateTimeRange;

            if (dateTimeRange is null)
                return;

            this.dateTimeRange = dateTimeRange;

            if (dateTimeRange.RangeType == DateTimeRangeType.Custom)
                UpdateRangeID();
            else
                RefreshStat();

            rangeFromButtonItem.Visible = rangeToButtonItem.Visible =
            exportTradesButtonItem.Visible =
            dateTimeRange.RangeType == DateTimeRangeType.Custom;
        }

        /// <summary>
        /// Blocks a reload when the start is after the end and shows an error instead.
        /// </summary>
        private void RangeFromToButtonItem_OnMouseClick(ToolBarRendererBaseItem obj)
        {
            if (dateTimeRange.From > dateTimeRange.To)
            {
                Application.Instance.Notifications.ShowError(LocalizationKeys.THE_START_DATE_NEEDS_TO_BE_EQUAL_OR_EARLIER_THEN_END_DATE);
                return;
            }
            RefreshStat();
        }

        /// <summary>
        /// Opens the date picker under the "to" button with the end date shown as a calendar day in
        /// the selected time zone; the choice comes back through ChartRangeToHandleAction.
        /// </summary>
        private void ChartToFormat_HandleOnClick(ToolBarRendererBaseItem s)
        {
            var point = toolbarRenderer.PointToScreen(rangeToButtonItem.ClientRectangle.Left, rangeToButtonItem.ClientRectangle.Bottom);
            var pluginParameters = new PluginParameters()
                .Add("Point", point)
                .Add("Action", new Action<DateTime>(ChartRangeToHandleAction))
                .Add("DateTime", Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(dateTimeRange.To).Date);

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin() { Name = "DateChanngerPanel", Parameters = pluginParameters });
        }

        /// <summary>
        /// Same as the "to" picker, but for the start date, answered by ChartRangeFromHandleAction.
        /// </summary>
        private void ChartFromFormat_HandleOnClick(ToolBarRendererBaseItem item)
        {
            var point = toolbarRenderer.PointToScreen(rangeFromButtonItem.ClientRectangle.Left, rangeFromButtonItem.ClientRectangle.Bottom);
            var pluginParameters = new PluginParameters()
                .Add("Point", point)
                .Add("Action", new Action<DateTime>(ChartRangeFromHandleAction))
                .Add("DateTime", Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(dateTimeRange.From).Date);

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin() { Name = "DateChanngerPanel", Parameters = pluginParameters });
        }

        /// <summary>
        /// Rebuilds every statistic for the selected asset from the loaded trades. ClearAll gives a
        /// new holder, so the asset must be set on it before trades are replayed.
        /// </summary>
        private void AssetComboBox_ValueChanged()
        {
            ClearAll();
            if (trades is null)
                return;

            var lastId = assetComboBoxItem.SelectedItem?.Value as string;
            accountPerformanceHolder.Asset = lastId is null ? null : CurrentAccount.Connection.BusinessObjects.Assets.FirstOrDefault(a => a.Id == lastId);

            statusProgress.Report(LocalizationKeys.START_RELOAD_TRADES + accountPerformanceHolder.Asset?.Name);

            // Trades are filtered by asset id and sorted by time so cumulative values and
            // drawdowns build up in order.
            var assetTrades = this.trades.Where(t => (t.NetPnl?.Asset.Id ?? t.GrossPnl?.Asset.Id) == lastId).OrderBy(t => t.DateTime).ToArray();
            for (int i = 0; i < assetTrades.Length; i++)
            {
                var trade = assetTrades[i];
                loadTradesAction.Push(trade);
                statusProgress.Report($"{LocalizationKeys.LOADING_2}{i} / {assetTrades.Length}");
            }

            // Rows are added after ClearAll so they bind to the current holder; they then show
            // values as the throttler processes the queued trades.
            PopulateStatisticTableRows();
            UpdateAllTabelItems();
            Chart.RedrawBuffer();
            statusProgress.Report(LocalizationKeys.END_RELOAD_TRADES);
        }

        /// <summary>
        /// Shows the range bounds on the two date buttons as short dates in the selected time zone.
        /// </summary>
        private void UpdateRangeID()
        {
            if (rangeFromButtonItem is not null)
                rangeFromButtonItem.Text = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(dateTimeRange.From).ToShortDateString();

            if (rangeToButtonItem is not null)
                rangeToButtonItem.Text = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(dateTimeRange.To).ToShortDateString();

            toolbarRenderer?.BGisDirty();
        }

        /// <summary>
        /// Does nothing until the trades sub-panel and its table exist.
        /// </summary>
        private void ExprotDataItem_ClickHandle(NativeMenuItem obj)
        {
            if (TradesPanel?.Table is null)
                return;

            var expoprterData = TradesPanel.Table.GetExpoprterData();
            expoprterData.PanelName = loc._(LocalizationKeys.ACCOUNT_EVENT, sourceLocale: SourceLocaleNames.ZORRO);
            OnExportData(expoprterData);
        }

        private void Exprotable_ClickHandle(NativeMenuItem obj)
        {
            var expoprterData = statisticsTable.GetExpoprterData();
            expoprterData.PanelName = loc._(LocalizationKeys.PERFORMANCE, sourceLocale: SourceLocaleNames.ZORRO);
            OnExportData(expoprterData);
        }

        private void ExpotrChart_ClickHandle(NativeMenuItem obj)
        {
            var expoprterData = performanceCalculator.Export();
            expoprterData.PanelName = loc._(LocalizationKeys.PERFORMANCE_PERIOD, sourceLocale: SourceLocaleNames.ZORRO);
            OnExportData(expoprterData);
        }

        //Add subPanel
        void AddSubPlugin(IPlugin plugin, bool selected, PluginDataObjectFilterHandler filter)
        {
            if (plugins.Contains(plugin))
                return;

            // Reparenting is sent through Window.Invoke because the open-plugin callback may run
            // off the window's thread.
            Window.Invoke(() => Application.Instance.SendCommand(new ApplicationCommandSetParent()
            {
                Plugin = plugin,
                Parent = this
            }));

            var title = string.Empty;
            if (plugin is Plugin plugin1)
            {
                plugin1.ControlBoxVisible = false;
                plugin1.HeaderVisible = false;
                plugin1.BorderVisible = false;
                plugin1.OnTitleChanged += CurrentPlugin_OnTitleChanged;
                title = plugin1.TitleWithDetails;
                // Only Plugin instances get hidden chrome, title tracking and the data filter;
                // other IPlugin types are added with an empty tab title.
                plugin1.DataObjectFilter = filter;
            }
            plugin.Window.Layout.Visible = selected;
            plugins.Add(plugin);
            var tab = CreateTab(title, plugin, selected);
            tabsRenderer.AddItem(tab);

            // Relayout places the new child in row 3 with the same margins as the statistics
            // table.
            OnLayoutUpdated();
        }
        //Change title of tabItem
        void CurrentPlugin_OnTitleChanged(Plugin plugin)
        {
            foreach (var item in tabsRenderer.Items)
            {
                if (item.Tag is Plugin currentplugin)
                    if (plugin.Equals(currentplugin))
                        (item as ToolBarRendererGroupPanelItem).Text = currentplugin.TitleWithDetails;
            }
        }

        /// <summary>
        /// Group keys other than the four constants are shown unchanged.
        /// </summary>
        string GetNameTradeTypeForPanel(string nameTradeType)
        {
            return nameTradeType switch
            {
                MetricsGroup => loc.key(LocalizationKeys.STATISTICS),
                TotalGroup => loc.key(LocalizationKeys.ALLTRADES),
                WinGroup => loc.key(LocalizationKeys.WIN_3),
                LossGroup => loc.key(LocalizationKeys.LOSS_3),
                _ => nameTradeType
            };
        }

        /// <summary>
        /// Adds thirteen rows bound to the current holder, four metrics and three each for the
        /// total, win and loss groups. Drawing is suspended while they are added and regrouped,
        /// then the table is resorted.
        /// </summary>
        public void PopulateStatisticTableRows()
        {
            statisticsTable.SuspendDrawing = true;

            statisticsTable.AddItem(new AccountPerformanceItem(accountPerformanceHolder, AccountPerformanceItemType.ProfitFactor, loc.key(LocalizationKeys.PROFIT_FACTOR), MetricsGroup, 20));
            statisticsTable.AddItem(new AccountPerformanceItem(accountPerformanceHolder, AccountPerformanceItemType.RecoveryFactor, loc.key(LocalizationKeys.RECOVERY_FACTOR_GR), MetricsGroup, 50));
            statisticsTable.AddItem(new AccountPerformanceItem(accountPerformanceHolder, AccountPerformanceItemType.WinLossRatio, loc.key(LocalizationKeys.WIN__LOSS_RATIO), MetricsGroup, 60));
            statisticsTable.AddItem(new AccountPerformanceItem(accountPerformanceHolder, AccountPerformanceItemType.Drawdown, loc.key(LocalizationKeys.DRAWDOWN), MetricsGroup, 70));
            statisticsTable.AddItem(new AccountPerformanceItem(accountPerformanceHolder, AccountPerformanceItemType.TotalTradesCount, loc.key(LocalizationKeys.TRADE_COUNT), TotalGroup, 10));
            statisticsTable.AddItem(new AccountPerformanceItem(accountPerformanceHolder, AccountPerformanceItemType.TotalProfitLoss, loc.key(LocalizationKeys.NET_PROFIT_LOSS), TotalGroup, 20));
            statisticsTable.AddItem(new AccountPerformanceItem(accountPerformanceHolder, AccountPerformanceItemType.Fee, loc.key(LocalizationKeys.FEE), TotalGroup, 30));
            statisticsTable.AddItem(new AccountPerformanceItem(accountPerformanceHolder, AccountPerformanceItemType.WinTradesCount, loc.key(LocalizationKeys.TRADE_COUNT), WinGroup, 10));
            statisticsTable.AddItem(new AccountPerformanceItem(accountPerformanceHolder, AccountPerformanceItemType.Profit, loc.key(LocalizationKeys.PROFIT_3), WinGroup, 20));
            statisticsTable.AddItem(new AccountPerformanceItem(accountPerformanceHolder, AccountPerformanceItemType.WinStreak, loc.key(LocalizationKeys.WIN_STREAK), WinGroup, 30));
            statisticsTable.AddItem(new AccountPerformanceItem(accountPerformanceHolder, AccountPerformanceItemType.LossTradesCount, loc.key(LocalizationKeys.TRADE_COUNT), LossGroup, 10));
            statisticsTable.AddItem(new AccountPerformanceItem(accountPerformanceHolder, AccountPerformanceItemType.Loss, loc.key(LocalizationKeys.LOSS_3), LossGroup, 20));
            statisticsTable.AddItem(new AccountPerformanceItem(accountPerformanceHolder, AccountPerformanceItemType.LossStreak, loc.key(LocalizationKeys.WIN_STREAK), LossGroup, 30));

            statisticsTable.Regroup();
            statisticsTable.SuspendDrawing = false;
            statisticsTable.Resort();
        }
        /// <summary>
        /// Tabs cannot be closed, and a click selects the tab through ToolBarRenderer_OnClick.
        /// </summary>
        ToolBarRendererGroupPanelItem CreateTab(string name, object tag, bool isSelected)
        {
            var tab = new ToolBarRendererGroupPanelItem
            {
                Tag = tag,
                Text = name,
                IsSimulated = false,
                AllowClose = false,
                Selected = isSelected,
                AllowBurger = false,
            };
            tab.OnMouseClick += ToolBarRenderer_OnClick;
            return tab;
        }

        /// <summary>
        /// Accepts only trading objects whose account has the same connection id and account id as
        /// the current account; anything else, including non-trading objects, a null account or a
        /// deleted current account, is rejected.
        /// </summary>
        bool FilterObject(object obj)
        {
            var tradingObject = obj as TradingObject;
            if (tradingObject is null)
                return false;

            if (tradingObject.Account is null)
                return false;

            if (CurrentAccount is null)
                return false;

            if (CurrentAccount?.State == BusinessObjectState.Deleted)
                return false;

            if (CurrentAccount?.ConnectionId != tradingObject.Account.ConnectionId)
                return false;

            if (CurrentAccount?.Id != tradingObject.Account.Id)
                return false;

            return true;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// The flag is cleared before redrawing, so a trade processed during the redraw sets it
        /// again and is drawn on the next tick.
        /// </summary>
        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();

            if (isDirty)
            {
                isDirty = false;

                statisticsTable.UpdateAllItems(true);
                UpdateAllTabelItems();
                Chart.RedrawBuffer();
            }
        }

        /// <summary>
        /// Rebuilds the four grid rows with a base height of 100 and makes row 1, the chart, 100
        /// times the coefficient: the default 2.3 gives 230.
        /// </summary>
        private void ApplyChartHeightCoeff(double gradientDrawDownCoefficient = GradientDrawDownCoefficient)
        {
            if (gradientDrawDownCoefficient.IsNanOrDefault())
                gradientDrawDownCoefficient = GradientDrawDownCoefficient;

            const int cO = 100;
            base.Window.ReinitializeGridStructure(new()
            {
                Rows = new()
                {
                    new(true, cO),
                    new(false, (int)(cO * gradientDrawDownCoefficient)),
                    new(true, cO),
                    new(false, cO)
                },
                Columns = new() { new(false, cO) }
            });
        }

        /// <summary>
        /// The three colours are fixed values and do not depend on the selected theme.
        /// </summary>
        public override void OnThemeChanged()
        {
            base.OnThemeChanged();

            downColor = Color.FromArgb(251, 87, 87);
            upColor = Color.FromArgb(50, 219, 135);
            textColor = Color.FromArgb(196, 199, 215);
        }
        #endregion


        /// <summary>
        /// Resets table, chart data, calculator, queued trades and holder together, so no statistic
        /// mixes data from two loads or two assets.
        /// </summary>
        void ClearAll()
        {
            statisticsTable.ClearAll();
            Chart.RedrawBuffer();
            performanceCalculator.ClearData();
            loadTradesAction.ClearData();
            accountPerformanceHolder = new AccountPerformanceHolder();
        }

        /// <summary>
        /// Opens the export preview owned by this panel, passing the export data under the
        /// "DateTime" key.
        /// </summary>
        void OnExportData(ExporterData obj)
        {
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Marker = ID,
                Owner = this,
                Name = DisplayType.ExportPreview.ToString(),
                Parameters = new PluginParameters()
                    .Add("DateTime", obj)
            });
        }

        IProgress<string> statusProgress;
        /// <summary>
        /// Target of statusProgress; writes the message into the toolbar label and marks the
        /// toolbar for repaint.
        /// </summary>
        void Status(string msg)
        {
            if (accountContentTypeLabelItem is null)
                return;

            accountContentTypeLabelItem.Text = msg;
            toolbarRenderer?.BGisDirty();
        }

        /// <summary>
        /// Turns the picked day into its last tick, for example a pick at 00:00 becomes
        /// 23:59:59.9999999 of the same day, then converts it to UTC. Only the labels update;
        /// loading waits for the range button.
        /// </summary>
        void ChartRangeToHandleAction(DateTime value)
        {
            if (value == dateTimeRange.To)
                return;

            var datetime = value.Date;
            datetime = datetime.AddDays(1);
            value = datetime.AddTicks(-1);

            value = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(value);

            dateTimeRange.SetRange(dateTimeRange.From, value);
            UpdateRangeID();
        }
        /// <summary>
        /// Uses the start of the picked day in the selected time zone, converted to UTC, as the new
        /// start and keeps the current end.
        /// </summary>
        void ChartRangeFromHandleAction(DateTime value)
        {
            if (value == dateTimeRange.To)
                return;

            value = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(value.Date);

            this.dateTimeRange.SetRange(value, this.dateTimeRange.To);
            UpdateRangeID();
        }
    }
}
