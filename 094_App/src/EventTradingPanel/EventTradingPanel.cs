/*
 * Option-chain trading panel for the platform. Choosing a symbol in the toolbar loads that
 * underlier's regular option series with the latest expiration and builds one table row per
 * strike, pairing the put and the call at that strike. Button cells on each row either buy the
 * option at its ask with a limit order or close matching positions on the toolbar account, each
 * after a confirmation. Initialize creates the toolbar, Level1 bar, table and format provider that
 * nearly every other member uses, so it must run first. The Settings getter and setter exchange
 * the same named groups, and OnLayoutUpdated stacks toolbar, Level1 bar and table from top to
 * bottom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using App.Resources;
using EventTradingPanel.Common;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.FormatProviders;
using TradingPlatform.PresentationLayer.Renderers.Level1Bar;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace EventTradingPanel
{
    /// <summary><inheritdoc cref="Plugin"/></summary>
    public sealed class EventTradingPanel : Plugin, IEventTradingHost, ICurrentSymbol
    {
        #region Fields


        /// <summary>
        /// Created in Initialize and shared with the Level1 bar, so both format values the same
        /// way; its settings travel in the format settings group.
        /// </summary>
        private IFormattedValueProvider _formattedValueProvider;
        /// <summary>
        /// Quantity used for every buy click. It stays 0 until the settings setter or the first
        /// symbol change seeds it.
        /// </summary>
        private double _defaultQuantity;

        /// <summary>
        /// Hosts the symbol picker, the account picker and the status label, in the order they are
        /// added in Initialize.
        /// </summary>
        private ToolBarRenderer _topToolBar;
        private ToolBarRendererSymbolItem _symbolItem;
        private ToolBarRendererAccountItem _accountItem;
        private ToolBarRendererLabelItem _tbStatusLabel;

        private Level1BarManager _level1BarManager;
        private Table _table;

        #endregion Fields

        #region Plugin assembly methods


        /// <summary><inheritdoc cref="Plugin.GetInfo"/></summary>
        public static PluginInfo GetInfo() => new()
        {
            Name = TextResources.nameEventTrading,
            Title = loc.key(TextResources.titleEventTrading),
            Group = PluginGroup.Table,
            ShortName = TextResources.nshortName,
            SortIndex = 30,
            WindowParameters = NativeWindowParameters.Panel with { AllowDrop = true, BrowserUsageType = BrowserUsageType.LongTerm },
            CustomProperties = new Dictionary<string, object>() { { TextResources.nisPlugin, true } }
        };

        /// <summary>
        /// Runs once before any panel instance exists. It registers assembly resolution for the
        /// location of Core's assembly and of this assembly, then initializes assembly processing
        /// for the pair.
        /// </summary>
        static EventTradingPanel()
        {
            AssemblyResolverInitializer.SetAssemblyResolver(typeof(Core).Assembly.Location);
            AssemblyResolverInitializer.SetAssemblyResolver(Assembly.GetExecutingAssembly().Location);
            AssemblyProcessorInitializer.InitializeAssemblyProcess(typeof(Core).Assembly, Assembly.GetExecutingAssembly());
        }

        #endregion Plugin assembly methods

        /// <summary>
        /// Only Initialize assigns this; before that it is null and the Settings accessors would
        /// fail on it.
        /// </summary>
        public IFormattedValueProvider FormattedValueProvider
        {
            get => _formattedValueProvider;
            private set => _formattedValueProvider = value;
        }

        /// <summary>
        /// Delegates to the toolbar symbol item. Before Initialize the getter returns null and the
        /// setter does nothing.
        /// </summary>
        public override Symbol CurrentSymbol
        {
            get => _symbolItem?.CurrentSymbol;
            set
            {
                if (_symbolItem == null)
                {
                    return;
                }
                _symbolItem.CurrentSymbol = value;
            }
        }

        /// <summary>
        /// Same pattern as CurrentSymbol, backed by the toolbar account item.
        /// </summary>
        public override Account CurrentAccount
        {
            get => _accountItem?.SelectedAccount;
            set
            {
                if (_accountItem == null)
                {
                    return;
                }
                _accountItem.SelectedAccount = value;
            }
        }

        /// <summary><inheritdoc cref="Plugin.Settings"/></summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                // The base list is extended in place. The group and item names added here are the
                // keys the setter looks up.
                IList<SettingItem> settings = base.Settings;
                settings.Add(new SettingItemGroup(TextResources.g_panelSettings, _table.Settings));
                // The editor enforces a minimum of 1. Lot limits are checked later, per clicked
                // symbol, in OpenOrder.
                settings.Add(new SettingItemDouble(TextResources.na_quantity, _defaultQuantity) { Text = loc._(TextResources.t_quantity, (string)null, TextResources.gr_options), SortIndex = 70, Minimum = 1 });
                settings.Add(new SettingItemGroup(TextResources.g_formatSettings, FormattedValueProvider.GetSettings(10)));
                settings.Add(new SettingItemGroup(TextResources.g_level1Panel, _level1BarManager.Settings));
                return settings;
            }

            set
            {
                // Base settings are applied first. Each later key is optional, and any key that is
                // missing leaves the current value untouched.
                base.Settings = value;
                SettingsHolder holder = new(value);
                if (holder.TryGetValue(TextResources.g_panelSettings, out SettingItem panelSettingsItem))
                {
                    _table.Settings = panelSettingsItem.Value as IList<SettingItem>;
                }

                //  Level1Panel
                if (holder.TryGetValue(TextResources.n_showLevel1Panel, out SettingItem showLevel1PanelItem))
                {
                    // The cast assumes the stored value is a bool. Setting the property also
                    // queues a relayout, because the bar's height counts toward the table margin.
                    Level1panelVisible = (bool)showLevel1PanelItem.Value;
                }

                if (holder.TryGetValue(TextResources.na_quantity, out SettingItem quantityItem))
                {
                    // Overwrites any quantity that OnSymbolChanged seeded from MinLot.
                    _defaultQuantity = (double)quantityItem.Value;
                }

                //  FormatSettings
                if (holder.TryGetValue(TextResources.g_formatSettings, out SettingItem formatSettingsItem))
                {
                    if (formatSettingsItem?.Value is IList<SettingItem> settings)
                    {
                        FormattedValueProvider.Settings = settings;
                    }
                }

                //  Level1Panel
                if (holder.TryGetValue(TextResources.g_level1Panel, out SettingItem level1PanelItem))
                {
                    if (level1PanelItem.Value is IList<SettingItem> level1Settings)
                    {
                        _level1BarManager.Settings = level1Settings;
                        // Level1 settings can change the bar's height, so layout is recomputed on
                        // the window's thread.
                        Window.Invoke(OnLayoutUpdated);
                    }
                }

                // Reapplies column colouring once every group has been applied.
                _table.ColorColumns();
            }
        }
        /// <summary>
        /// Raised from OnAccountChanged each time the toolbar account item changes value. The panel
        /// itself never subscribes.
        /// </summary>
        public event Action AccountChanged;
        /// <summary>
        /// Three units wide and two units high.
        /// </summary>
        public override System.Drawing.Size DefaultSize => new(UnitSize.Width * 3, UnitSize.Height * 2);
        /// <summary>
        /// Every write triggers a relayout. OnLayoutUpdated reserves PanelHeight pixels for the bar
        /// only while it is visible.
        /// </summary>
        private bool Level1panelVisible
        {
            get => _level1BarManager.Visible;
            set
            {
                _level1BarManager.Visible = value;
                Window.Invoke(OnLayoutUpdated);
            }
        }
        /// <summary>
        /// Exposes the toolbar to the base class, so base toolbar handling works on this instance.
        /// </summary>
        protected override ToolBarRenderer TopToolBar => _topToolBar;

        #region Localization and themes


        /// <summary><inheritdoc cref="Plugin.Initialize"/></summary>
        public override void Initialize()
        {
            base.Initialize();
            FormattedValueProvider = new FormattedValueProvider();
            // The toolbar gets its own rendering control. Its height is set again in
            // OnLayoutUpdated.
            _topToolBar = new ToolBarRenderer(Window.CreateRenderingControl(TextResources.controlTopToolbar));
            _topToolBar.Initialize();
            _topToolBar.Padding = new NativeThickness(3, 5, 0, 5);
            _topToolBar.ContextMenuReady += ShowContextMenu;
            ToolBarRenderer topToolBar = _topToolBar;
            // The lookup uses a FilterList filtration over SymbolType.Option. ValueChanged drives
            // the whole table load in OnSymbolChanged.
            ToolBarRendererSymbolItem toolBarRendererSymbolItem = (_symbolItem = new ToolBarRendererSymbolItem
            {
                Filtration = new SymbolLookupViewControllerFiltration
                {
                    FiltrationType = SymbolLookupViewControllerFiltrationType.FilterList,
                    SymbolTypelist = new List<SymbolType> { SymbolType.Option }
                },
                ItemType = ToolBarRendererSymbolItemType.General,
                Padding = 5
            });
            topToolBar.AddItem(toolBarRendererSymbolItem);
            _symbolItem.ValueChanged += OnSymbolChanged;
            _symbolItem.OnDoDragDrop += OnSymbolDragDrop;
            topToolBar = _topToolBar;
            ToolBarRendererAccountItem toolBarRendererAccountItem = (_accountItem = new ToolBarRendererAccountItem
            {
                Padding = 5
            });
            topToolBar.AddItem(toolBarRendererAccountItem);
            _accountItem.ValueChanged += OnAccountChanged;
            topToolBar = _topToolBar;
            ToolBarRendererLabelItem toolBarRendererLabelItem = (_tbStatusLabel = new ToolBarRendererLabelItem
            {
                Height = 16,
                HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Left,
                ForeColor = System.Drawing.Color.FromArgb(50, 219, 135),
                Padding = 5
            });
            topToolBar.AddItem(toolBarRendererLabelItem);
            // The Level1 bar is given the shared format provider before Initialize so it formats
            // its values from the start.
            _level1BarManager = new Level1BarManager(Window)
            {
                FormattedValueProvider = FormattedValueProvider
            };
            _level1BarManager.Initialize();
            // Lets the Level1 bar open the panel settings at its own group and ask for a relayout
            // through the window's Invoke.
            _level1BarManager.OpenSettings = delegate
            {
                ShowPanelSettings(TextResources.gr_level1Panel);
            };
            _level1BarManager.LayoutUpdateRequest = delegate
            {
                Window.Invoke(OnLayoutUpdated);
            };
            // The table gets a separate rendering control plus the window clipboard manager.
            // AfterButtonItem below is the route by which button cells reach OnTableButtonClick.
            Table table = (_table = new Table(Window.CreateRenderingControl(TextResources.controlTable), Window.ClipboardManager));
            // The table is built from an empty EventContractRow, which defines the columns. The
            // index-based column setup below relies on that layout.
            table.Initialize(new EventContractRow(), null);
            _table.ContextMenuReady += ShowContextMenu;
            _table.TableFilterMenuReady += ShowFilterMenu;
            _table.AfterButtonItem += OnTableButtonClick;
            // Reordering and sorting are disabled, so column indexes stay fixed and rows keep the
            // descending strike order set in OnSymbolChanged.
            _table.AllowColumnsReordering = false;
            _table.AllowSorting = false;
            _table.TableSelectionType = TableSelectionType.Cell;
            // Columns 1, 6, 7 and 12 become the button cells in OnSymbolChanged, so their content
            // is centered.
            _table.columns[1].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;
            _table.columns[7].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;
            _table.columns[6].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;
            _table.columns[12].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;
            // The data columns on both halves of the row (3–5 and 9–11) use nextLine colouring.
            // These are the same indexes whose headers Localize sets.
            _table.columns[3].ColouringMode = ColouringModes.nextLine;
            _table.columns[4].ColouringMode = ColouringModes.nextLine;
            _table.columns[5].ColouringMode = ColouringModes.nextLine;
            _table.columns[9].ColouringMode = ColouringModes.nextLine;
            _table.columns[10].ColouringMode = ColouringModes.nextLine;
            _table.columns[11].ColouringMode = ColouringModes.nextLine;
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            // Picks an account only when none is set yet. It tries the current symbol's default
            // account first, then the first account known to Core, and otherwise stays null.
            if (CurrentAccount == null)
            {
                _accountItem.SelectedAccount = CurrentSymbol?.GetDefaultAccount() ?? Core.Instance.Accounts.FirstOrDefault();
            }
        }

        /// <summary><inheritdoc cref="Plugin.ProcessSettingsVisualGroups"/></summary>
        public override void ProcessSettingsVisualGroups(IList<SettingItem> settings)
        {
            base.ProcessSettingsVisualGroups(settings);
            // Visual groups are created with sort indexes from 10 to 160. Every group from sort
            // index 40 on is nested under the visual group at 20.
            SettingItemVisualGroup settingItemVisualGroup = new SettingItemVisualGroup(loc._(TextResources.gr_chart, null, TextResources.gr_options), 10);
            SettingItemVisualGroup settingItemVisualGroup2 = new SettingItemVisualGroup(loc._(TextResources.g_visual, null, TextResources.gr_options), 20);
            SettingItemVisualGroup settingItemVisualGroup3 = new SettingItemVisualGroup(loc._(TextResources.gr_level1Panel, null, TextResources.gr_options), 30);
            SettingItemVisualGroup visualGroup = new SettingItemVisualGroup(loc._(TextResources.g_text, null, TextResources.gr_options), 40, settingItemVisualGroup2);
            SettingItemVisualGroup visualGroup2 = new SettingItemVisualGroup(loc._(TextResources.g_lines, null, TextResources.gr_options), 50, settingItemVisualGroup2);
            SettingItemVisualGroup visualGroup3 = new SettingItemVisualGroup(loc._(TextResources.gr_border, null, TextResources.gr_options), 60, settingItemVisualGroup2);
            SettingItemVisualGroup visualGroup4 = new SettingItemVisualGroup(loc._(TextResources.n_vol, null, TextResources.gr_options), 70, settingItemVisualGroup2);
            SettingItemVisualGroup visualGroup5 = new SettingItemVisualGroup(loc._(TextResources.np_OI, null, TextResources.gr_options), 80, settingItemVisualGroup2);
            SettingItemVisualGroup visualGroup6 = new SettingItemVisualGroup(loc._(TextResources.np_pos, null, TextResources.gr_options), 90, settingItemVisualGroup2);
            SettingItemVisualGroup visualGroup7 = new SettingItemVisualGroup(loc._(TextResources.g_oi, null, TextResources.gr_options), 100, settingItemVisualGroup2);
            SettingItemVisualGroup visualGroup8 = new SettingItemVisualGroup(loc._(TextResources.g_position, null, TextResources.gr_options), 110, settingItemVisualGroup2);
            SettingItemVisualGroup visualGroup9 = new SettingItemVisualGroup(loc._(TextResources.gr_border, null, TextResources.gr_options), 120, settingItemVisualGroup2);
            SettingItemVisualGroup visualGroup10 = new SettingItemVisualGroup(loc._(TextResources.n_vol, null, TextResources.gr_options), 130, settingItemVisualGroup2);
            SettingItemVisualGroup visualGroup11 = new SettingItemVisualGroup(loc._(TextResources.np_OI, null, TextResources.gr_options), 140, settingItemVisualGroup2);
            SettingItemVisualGroup visualGroup12 = new SettingItemVisualGroup(loc._(TextResources.np_pos, null, TextResources.gr_options), 150, settingItemVisualGroup2);
            SettingItemVisualGroup visualGroup13 = new SettingItemVisualGroup(loc._(TextResources.g_bgColor, null, TextResources.gr_options), 160, settingItemVisualGroup2);
            // Each call places the setting at the path panel settings → visual → key under the
            // given visual group. The Level1 group is mapped separately at the end.
            settings.ApplyVisualGroup(visualGroup, TextResources.g_panelSettings, TextResources.g_visual, TextResources.g_text);
            settings.ApplyVisualGroup(visualGroup2, TextResources.g_panelSettings, TextResources.g_visual, TextResources.g_lines);
            settings.ApplyVisualGroup(visualGroup3, TextResources.g_panelSettings, TextResources.g_visual, TextResources.g_border);
            settings.ApplyVisualGroup(visualGroup4, TextResources.g_panelSettings, TextResources.g_visual, TextResources.g_background);
            settings.ApplyVisualGroup(visualGroup5, TextResources.g_panelSettings, TextResources.g_visual, TextResources.g_theoreticalPrice);
            settings.ApplyVisualGroup(visualGroup6, TextResources.g_panelSettings, TextResources.g_visual, TextResources.g_vol);
            settings.ApplyVisualGroup(visualGroup7, TextResources.g_panelSettings, TextResources.g_visual, TextResources.g_oi);
            settings.ApplyVisualGroup(visualGroup8, TextResources.g_panelSettings, TextResources.g_visual, TextResources.g_position);
            settings.ApplyVisualGroup(visualGroup9, TextResources.g_panelSettings, TextResources.g_visual, TextResources.g_priceText);
            settings.ApplyVisualGroup(visualGroup10, TextResources.g_panelSettings, TextResources.g_visual, TextResources.g_line);
            settings.ApplyVisualGroup(visualGroup11, TextResources.g_panelSettings, TextResources.g_visual, TextResources.g_pricePair);
            settings.ApplyVisualGroup(visualGroup12, TextResources.g_panelSettings, TextResources.g_visual, TextResources.g_cellBorder);
            settings.ApplyVisualGroup(visualGroup13, TextResources.g_panelSettings, TextResources.g_visual, TextResources.g_bgColor);
            settings.ApplyVisualGroup(settingItemVisualGroup3, TextResources.g_level1Panel);
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
            // The toolbar is always 30 high when shown. Example: with the toolbar shown and a
            // visible Level1 bar 40 high, the table's top margin is NonClientMargin.Top plus 70.
            int toolBarHeight = (ShowToolBar ? 30 : 0);
            int level1BarHeight = (_level1BarManager.Visible ? _level1BarManager.PanelHeight : 0);
            // The Level1 bar sits directly under the toolbar with 3-unit side margins. It is told
            // its own height, which is 0 when hidden.
            _level1BarManager?.OnLayoutUpdated(new NativeThickness(3, NonClientMargin.AddTop(toolBarHeight).Top, 3.0, 0.0), 5, level1BarHeight);
            if (_topToolBar != null)
            {
                _topToolBar.Layout.Margin = NonClientMargin;
                _topToolBar.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                _topToolBar.Layout.Height = 30;
            }

            if (_table != null)
            {
                // The table fills the space left below the toolbar and the Level1 bar.
                _table.Layout.Margin = NonClientMargin.AddTop(toolBarHeight + level1BarHeight);
            }
        }

        /// <summary><inheritdoc cref="Plugin.Dispose"/></summary>
        public override void Dispose()
        {
            // Handlers are detached before the parts are disposed, and base.Dispose runs last.
            if (_symbolItem != null)
            {
                _symbolItem.ValueChanged -= OnSymbolChanged;
                _symbolItem.OnDoDragDrop -= OnSymbolDragDrop;
            }

            if (_accountItem != null)
            {
                _accountItem.ValueChanged -= OnAccountChanged;
            }

            _topToolBar?.Dispose();
            _level1BarManager?.Dispose();
            if (_table != null)
            {
                _table.ContextMenuReady -= ShowContextMenu;
                _table.TableFilterMenuReady -= ShowFilterMenu;
                _table.AfterButtonItem -= OnTableButtonClick;
                _table.Dispose();
            }

            base.Dispose();
        }

        /// <summary><inheritdoc cref="Plugin.Localize"/></summary>
        public override void Localize()
        {
            base.Localize();
            _level1BarManager?.Localize();
            _table?.Localize();
            // Columns 2–5 and 8–11 get the same four headers, so both sides of each strike row are
            // labelled alike.
            _table.columns[2].HeaderText = loc._(TextResources.nvolume, (string)null, TextResources.gr_options);
            _table.columns[3].HeaderText = loc._(TextResources.n_vol, (string)null, TextResources.gr_options);
            _table.columns[4].HeaderText = loc._(TextResources.np_OI, (string)null, TextResources.gr_options);
            _table.columns[5].HeaderText = loc._(TextResources.np_pos, (string)null, TextResources.gr_options);
            _table.columns[8].HeaderText = loc._(TextResources.nvolume, (string)null, TextResources.gr_options);
            _table.columns[9].HeaderText = loc._(TextResources.n_vol, (string)null, TextResources.gr_options);
            _table.columns[10].HeaderText = loc._(TextResources.np_OI, (string)null, TextResources.gr_options);
            _table.columns[11].HeaderText = loc._(TextResources.np_pos, (string)null, TextResources.gr_options);
        }

        public override void OnThemeChanged()
        {
            base.OnThemeChanged();
            _topToolBar?.OnThemeChanged();
            _level1BarManager?.OnThemeChanged();
            _table?.OnThemeChanged();
        }

        #endregion Localization and themes

        /// <summary>
        /// Drives the periodic updates of the Level1 bar and the table. It also copies the table
        /// font into the bar so both share one font.
        /// </summary>
        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();
            _level1BarManager?.OnTimerTick();
            _level1BarManager.DefaultFont = _table?.Font;
            _table?.OnTickAsync();
        }

        /// <summary>
        /// A method for handling a change of symbol in the toolbar.
        /// </summary>
        private void OnSymbolChanged()
        {
            // The Level1 bar follows the selection even when the symbol is null or deleted,
            // because this assignment comes before the early return.
            Symbol currentSymbol = _symbolItem.CurrentSymbol;
            if (_level1BarManager != null)
            {
                _level1BarManager.Symbol = currentSymbol;
            }
            // Seeds the buy quantity only while it is still 0.
            if (_defaultQuantity == 0 && currentSymbol != null)
            {
                _defaultQuantity = CurrentSymbol.MinLot;
            }
            if (currentSymbol == null || currentSymbol.State == BusinessObjectState.Deleted)
            {
                return;
            }
            // The status label shows progress while loading. The finally block clears it,
            // including on the early returns and on errors.
            Label1("Filtering options...");
            try
            {
                // The table is cleared before any lookup, so a failed or empty load leaves the
                // panel empty rather than showing the previous symbol's rows.
                _table.ClearAll();
                Label1("Loading option series...");
                // Option series are requested with the selected symbol as the underlier, on its
                // connection and exchange.
                IList<OptionSerie> optionSeries = Core.Instance.GetOptionSeries(new GetOptionSeriesRequestParameters
                {
                    ConnectionId = currentSymbol.ConnectionId,
                    UnderlierId = currentSymbol.Id,
                    ExchangeId = currentSymbol.Exchange.Id
                });
                Label1("Filtering option series...");
                // Only regular series are kept, and the one with the latest expiration wins.
                // Example: regular series expiring in March and June yield June.
                OptionSerie optionSerie = optionSeries.Where((OptionSerie serie) => serie.SerieType == OptionSerieType.Regular)
                                                      .OrderByDescending((OptionSerie serie) => serie.ExpirationDate)
                                                      .FirstOrDefault();
                if (optionSerie == null)
                {
                    return;
                }
                Label1("Loading option strikes for serie - " + optionSerie.VisualName + "...");
                IList<Symbol> strikes = Core.Instance.GetStrikes(optionSerie);
                if (!strikes.Any())
                {
                    return;
                }
                Label1("Filtering strikes and matching CALL and PUT for serie - " + optionSerie.VisualName + "...");
                // Calls and puts are keyed by strike price. A duplicate strike within one side
                // makes ToDictionary throw, which the catch below logs.
                Dictionary<double, Symbol> calls = strikes.Where((Symbol strike) => strike.OptionType == OptionType.Call).ToDictionary((Symbol strike) => strike.StrikePrice, (Symbol strike) => strike);
                Dictionary<double, Symbol> puts = strikes.Where((Symbol strike) => strike.OptionType == OptionType.Put).ToDictionary((Symbol strike) => strike.StrikePrice, (Symbol strike) => strike);
                _table.SuspendDrawing = true;
                // The union removes duplicate strikes, and rows run from the highest strike down.
                // Example: calls {100, 110} and puts {105, 110} give rows 110, 105 and 100, and
                // row 105 has a null call.
                double[] strikePrices = Enumerable.OrderByDescending(Enumerable.Union(calls.Keys, puts.Keys), (double price) => price).ToArray();
                foreach (double strike in strikePrices)
                {
                    // TryGetValue leaves the call or put null when that side has no option at this
                    // strike. OpenOrder and ClosePosition then receive null for that side.
                    calls.TryGetValue(strike, out Symbol call);
                    puts.TryGetValue(strike, out Symbol put);
                    EventContractRow item = new EventContractRow(put, call, this);
                    TableRow tableRow = _table.AddItem(item);
                    // Unlocking the cell and giving it button editing info lets clicks reach
                    // OnTableButtonClick. Cells 1 and 6 sit on the call side, and cells 7 and 12
                    // on the put side.
                    tableRow.cells[1].ReadOnly = false;
                    tableRow.cells[1].QuickTableEditingInfo = new TableEditingInfo
                    {
                        ControlType = ControlType.Button,
                        ButtonColor = TableEditingInfoButtonColor.Default
                    };
                    tableRow.cells[6].ReadOnly = false;
                    tableRow.cells[6].QuickTableEditingInfo = new TableEditingInfo
                    {
                        ControlType = ControlType.Button,
                        ButtonColor = TableEditingInfoButtonColor.Green
                    };
                    tableRow.cells[7].ReadOnly = false;
                    tableRow.cells[7].QuickTableEditingInfo = new TableEditingInfo
                    {
                        ControlType = ControlType.Button,
                        ButtonColor = TableEditingInfoButtonColor.Red
                    };
                    tableRow.cells[12].ReadOnly = false;
                    tableRow.cells[12].QuickTableEditingInfo = new TableEditingInfo
                    {
                        ControlType = ControlType.Button,
                        ButtonColor = TableEditingInfoButtonColor.Green
                    };
                    // Pushes the row's current values into its cells right after it is added.
                    item.OnDataUpdatedUI();
                }
                // Drawing resumes only after every row has been added.
                _table.SuspendDrawing = false;
                _table.Resort();
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown. The table stays as far as it got.
                Core.Instance.Loggers.Log(ex);
            }
            finally
            {
                Label1(string.Empty);
            }
        }

        /// <summary>
        /// A method for handling a change of account in the toolbar.
        /// </summary>
        private void OnAccountChanged()
        {
            AccountChanged?.Invoke();
        }

        /// <summary>
        /// Handles the data grid cell by clicking and submits orders.
        /// </summary>
        /// <param name="item">Row</param>
        /// <param name="columnIndex">Cell index</param>
        private void OnTableButtonClick(TableItem item, int columnIndex)
        {
            // DataObject pairs the put as Item1 and the call as Item2 (the row's order). Columns 1
            // and 6 act on the call and columns 7 and 12 act on the put. Any other column, or a row
            // without such a tuple, is ignored.
            if (!(item?.DataObject is Tuple<Symbol, Symbol> tuple))
            {
                return;
            }
            switch (columnIndex)
            {
                case 1:
                    OpenOrder(tuple.Item2);
                    break;
                case 7:
                    OpenOrder(tuple.Item1);
                    break;
                case 6:
                    // Closing matches only the toolbar account, while OpenOrder falls back to the
                    // symbol's default account when no account is selected.
                    ClosePosition(tuple.Item2, CurrentAccount);
                    break;
                case 12:
                    ClosePosition(tuple.Item1, CurrentAccount);
                    break;
            }
        }

        /// <summary>
        /// Places pending/executed limit order for option
        /// </summary>
        /// <param name="clickedSymbol">Clicked Option</param>
        private void OpenOrder(Symbol clickedSymbol)
        {
            // Null when the row has no option on the clicked side.
            if (clickedSymbol == null)
            {
                return;
            }
            // The first allowed order type with limit behavior is used. With none, the click does
            // nothing and shows no message.
            OrderType orderType = clickedSymbol.GetAlowedOrderTypes(OrderTypeUsage.Order).FirstOrDefault((OrderType type) => type.Behavior == OrderTypeBehavior.Limit);
            if (orderType == null)
            {
                return;
            }
            // Quantity must satisfy MinLot ≤ quantity ≤ MaxLot and be a whole multiple of LotStep.
            // Example: with LotStep 2, a quantity of 3 leaves remainder 1 and is rejected, while 4
            // passes.
            if (_defaultQuantity < clickedSymbol.MinLot)
            {
                Application.Instance.Notifications.ShowError(TextResources.terr_quantityLessMinLot);
                return;
            }
            if (_defaultQuantity > clickedSymbol.MaxLot)
            {
                Application.Instance.Notifications.ShowError(TextResources.terr_quantityGreaterMaxLot);
                return;
            }
            if (_defaultQuantity % clickedSymbol.LotStep != 0.0)
            {
                Application.Instance.Notifications.ShowError(TextResources.terr_quantityNotMultipleStep + clickedSymbol.LotStep + TextResources.terr_quanitytySuggestMultipleTickStep);
                return;
            }
            // The order is always a buy, with the first time-in-force the order type allows.
            PlaceOrderRequestParameters requestParams = new PlaceOrderRequestParameters
            {
                Account = CurrentAccount ?? clickedSymbol.GetDefaultAccount(),
                Symbol = clickedSymbol,
                OrderTypeId = orderType.Id,
                // The limit price is the ask that the clicked cell shows.
                Price = clickedSymbol.Ask,
                Quantity = _defaultQuantity,
                Side = Side.Buy,
                TimeInForce = orderType.AllowedTifs.First(),
                SendingSource = PluginInfo.Name
            };
            // The order type's own validation runs before the confirmation, so an invalid request
            // never reaches the confirmation dialog.
            ValidateResult validationResult = orderType.ValidateOrderRequestParameters(requestParams);
            if (validationResult.State == ValidateState.Error)
            {
                Application.Instance.Notifications.ShowError(validationResult.Reason);
                return;
            }
            // The confirmation text follows the application's DisplayQuantityInLots setting.
            string data = orderType?.GetConfirmMessage(requestParams, new FormatSettings
            {
                DisplayQuantityInLots = (bool)Application.Instance.Settings.GetSettingValue(TextResources.DisplayQuantityInLots)
            });
            NotificatorExtensions.ShowConfirmation(Application.Instance.Notifications, data, delegate (MessageBoxResult result)
            {
                if (result == MessageBoxResult.Yes)
                {
                    // The order goes out on a background task only after a Yes, and that task is
                    // not awaited.
                    Task.Factory.StartNew(() => Core.Instance.PlaceOrder(requestParams));
                }
            }, TextResources.t_OpenPosition);
        }

        /// <summary>
        /// Sets the label in toolbar.
        /// </summary>
        /// <param name="label1Text">Text for display in toolbar</param>
        private void Label1(string label1Text)
        {
            // Returns without effect before Initialize has created the label.
            if (_tbStatusLabel == null)
            {
                return;
            }
            _tbStatusLabel.Text = label1Text;
            // The toolbar is marked with BGisDirty after each text change so it picks up the new
            // label.
            _topToolBar.BGisDirty();
        }

        /// <summary>
        /// Closes positions whose Symbol equals the clicked option and whose Account equals the
        /// given account. With no match, the click does nothing.
        /// </summary>
        private static void ClosePosition(Symbol clickedSymbol, Account selectedAccount)
        {
            Position[] items = Enumerable.Where(Core.Instance.Positions.Where((Position position) => position.Symbol == clickedSymbol), (Position position) => position.Account == selectedAccount).ToArray();
            if (!items.Any())
            {
                return;
            }
            Application.Instance.Notifications.ShowConfirmation("Do you want to close position for - " + clickedSymbol + " ?", delegate (MessageBoxResult result)
            {
                // The task starts whatever the answer; the dialog result is checked inside it. On
                // Yes, each matching position is closed for its full quantity.
                Task.Factory.StartNew(delegate
                {
                    if (result == MessageBoxResult.Yes)
                    {
                        foreach (Position position in items)
                        {
                            Core.Instance.ClosePosition(new ClosePositionRequestParameters
                            {
                                Position = position,
                                CloseQuantity = position.Quantity,
                                SendingSource = TextResources.titleEventTrading
                            });
                        }
                    }
                });
            }, TextResources.t_ClosePosition);
        }

        /// <summary>
        /// Forwards a drag from the toolbar symbol item to the base drag-and-drop handling.
        /// </summary>
        private void OnSymbolDragDrop(object[] items)
        {
            base.DoDragDrop(items);
        }

        /// <summary>
        /// Adds ICurrentSymbol to the types the base accepts on drop, which matches AllowDrop in
        /// GetInfo.
        /// </summary>
        protected override List<Type> DragDropSupportedTypes
        {
            get
            {
                List<Type> list = base.DragDropSupportedTypes;
                list.Add(typeof(ICurrentSymbol));
                return list;
            }
        }
    }
}
