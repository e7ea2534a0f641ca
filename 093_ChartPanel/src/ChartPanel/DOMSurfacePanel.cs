/*
 * Specializes ChartPanel around a DomSurfaceChart. Initialize adds DOM surface, trades, gaps,
 * volume and overlay renderers around the main price renderer, hides controls the panel does not
 * offer, and adds toolbar items for level-2 coloring, order book, autocenter and info-window
 * placement. A static timer raises the static Tick event every 100 ms. Each initialized panel
 * handles it in OnStart, which, like OnAsyncTimer, calls CheckSymbol to copy values from the
 * trades renderer settings into the DomSurfaceHistoricalData. Settings packs renderer settings and
 * two flags into the base list under fixed names, and the setter reads them back by those names.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer.Utils.Extensions;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys.Custom;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Controller;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;
using TradingPlatform.PresentationLayer.Plugins.Resources;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface;
using TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow;
using TradingPlatform.PresentationLayer.Renderers.LadderView;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

#endregion

namespace ChartPanel
{
    /// <summary>
    /// The public Autocenter method and the AutoCenter property both reach the same
    /// DomSurfaceChart. The method calls ToBegin once, while the property stores a flag in
    /// _autocenter and on the chart.
    /// </summary>
    public class DOMSurfacePanel : ChartPanel, ISupportAutocentering
    {
        #region Static Main methods

        /// <summary>
        /// Static description of the plugin for the host. Window parameters start from
        /// NativeWindowParameters.Panel, with drag-and-drop allowed and DockAsChild browser usage.
        /// Two custom properties, keyed by a.bj.쓀쓗() and a.bj.쓀쒷(), are both set to true. Group is
        /// PluginGroup.View with SortIndex 100.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            NativeWindowParameters nativeWindowParams = NativeWindowParameters.Panel;
            nativeWindowParams.AllowDrop = true;
            nativeWindowParams.BrowserUsageType = BrowserUsageType.DockAsChild;

            return new PluginInfo
            {
                Name = a.bj.쓺쓬(),
                Title = a.bj.쓺쒰(),
                FolderName = a.bj.쓈(),
                IconName = a.bj.쓺쓁(),
                Group = PluginGroup.View,
                ShortName = a.bj.쓺쒝(),
                SortIndex = 100,
                WindowParameters = nativeWindowParams,
                HelpURL = a.bj.쓺쓦(),
                CustomProperties = new Dictionary<string, object>
                {
                    { a.bj.쓀쓗(), true},
                    { a.bj.쓀쒷(), true}
                }
            };
        }

        #endregion

        protected override string OESendingSource => a.bj.쓺쒂();

        #region Properties

        /// <summary>
        /// Pass-through to DomSurfaceChart.ShowOrderBook, with no field of its own. Without a chart
        /// the getter gives false, because ?. yields null and null == true is false; the setter
        /// then does nothing. The setter's hard cast relies on chart coming from ChartFactory,
        /// which creates a DomSurfaceChart.
        /// </summary>
        public bool ShowOrderBook
        {
            get => (chart as DomSurfaceChart)?.ShowOrderBook == true;
            set
            {
                if (chart != null)
                {
                    ((DomSurfaceChart) chart).ShowOrderBook = value;
                }
            }
        }

        /// <summary>
        /// Unlike ShowOrderBook, this keeps its own copy in _autocenter. A value assigned while
        /// chart or the toolbar button is still null therefore survives, and Initialize uses it
        /// when it creates the button with Checked = AutoCenter. Once chart and button exist, the
        /// setter pushes the value to both.
        /// </summary>
        public bool AutoCenter
        {
            get => _autocenter;
            set
            {
                _autocenter = value;

                if (chart != null)
                {
                    ((DomSurfaceChart) chart).AutoCenter = value;
                }

                if (domOptionButtonAutocenter != null)
                {
                    domOptionButtonAutocenter.Checked = value;
                }
            }
        }

        /// <summary>
        /// Starts true, so AutoCenter reads true until settings or the toolbar button change it.
        /// </summary>
        private bool _autocenter = true;

        /// <summary>
        /// The equality check matters because CheckSymbol can assign this on every 100 ms tick and
        /// every async timer pass. Only an actual change recomputes HistoryFromTime through
        /// UpdateHistoryFromTime. Example: if the depth stays at one hour across ticks, nothing is
        /// recomputed after the first assignment.
        /// </summary>
        public TimeSpan HistoryDepth
        {
            get => historyDepth;
            set
            {
                if (historyDepth == value)
                {
                    return;
                }

                historyDepth = value;
                UpdateHistoryFromTime();
            }
        }

        /// <summary>
        /// UTC time of the last licence check in OnAsyncTimer. DateTime.MinValue means no check has
        /// run yet. The first pass then only records the time, so the first real check comes about
        /// 180 seconds later.
        /// </summary>
        private DateTime lastDdeSubscribedCheckTime = DateTime.MinValue;

        /// <summary>
        /// Static, so it configures every DOMSurfacePanel at once. The getter builds a fresh
        /// one-item list on each read. The setter wraps the incoming list in a SettingsHolder and
        /// copies the bool value of the item named a.bj.쓀쒄() when that item is present; otherwise
        /// the flag is left unchanged.
        /// </summary>
        public static IList<SettingItem> GeneralSettings
        {
            get
            {
                List<SettingItem> settings = new List<SettingItem>
                {
                    new SettingItemBoolean(a.bj.쓀쒄(), ShowConfirmationOnClosePanel)
                    {
                        VisibilityMode = VisibilityMode.Generic
                    }
                };

                return settings;
            }
            set
            {
                SettingsHolder settings = new SettingsHolder(value);

                if (settings.TryGetValue(a.bj.쓀쒄(), out SettingItem item))
                {
                    ShowConfirmationOnClosePanel = (bool) item.Value;
                }
            }
        }

        /// <summary>
        /// Single static flag behind both GeneralSettings and the instance property
        /// UseCloseConfirmation. Setting it through one panel therefore changes it for all panels.
        /// </summary>
        private static bool ShowConfirmationOnClosePanel { get; set; }

        public override bool UseCloseConfirmation
        {
            get => ShowConfirmationOnClosePanel;
            set => ShowConfirmationOnClosePanel = value;
        }

        /// <summary>
        /// Returns a new three-element array on each read, listing Symbol, Account and
        /// OrderParameters as this panel's linking scopes.
        /// </summary>
        protected override LinkingScope[] AllowedLinkingScopes => new[]
        {
            LinkingScope.Symbol,
            LinkingScope.Account,
            LinkingScope.OrderParameters
        };

        #endregion

        #region Override Methods

        /// <summary>
        /// Runs after base.Initialize and assumes it has set up chart, topToolBarRenderer, the
        /// controllers and sidebarManager; all of these are dereferenced without null checks. The
        /// order of renderer insertion matters, because each insert position is derived from a
        /// renderer placed earlier.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            domSurfaceRenderer = new DomSurfaceRenderer(chart);
            domSurfaceRenderer.UseInAutoScale = false;
            domSurfaceRenderer.ThemeChanged(true);

            // Lands one slot before the main price renderer's current index, which puts it ahead
            // of the renderer just before the price renderer. Example: in [A, B, Price], Price is
            // at 2, so insertion at 1 gives [A, Dom, B, Price]. If Price were at index 0 or
            // missing, the computed index would be negative.
            chart.MainWindow.Renderers.Insert(chart.MainWindow.Renderers.IndexOf(chart.mainPriceRenderer) - 1, domSurfaceRenderer);
            // When the chart replaces its main cash item series, OnRecreateMainSeriesRenderer
            // points the trades renderer at the new historical data and reapplies the history
            // depth.
            chart.OnReplaceCacheItemSeries += OnRecreateMainSeriesRenderer;

            ((DomSurfaceChart) chart).ShowOrderBookChanged += OnShowOrderBookChanged;

            // Appended now, and it stays after the trades, gaps, volume and left profile
            // renderers, because their insert positions all fall before it.
            chart.MainWindow.Renderers.Add(new DomSurfaceOverlaysRenderer());

            tradesOrderFlowRenderer = new DomSurfaceTradesRenderer((DomSurfaceChart) chart);
            tradesOrderFlowRenderer.ThemeChanged(true);
            chart.MainWindow.Renderers.Insert(chart.MainWindow.Renderers.IndexOf(chart.mainPriceRenderer) + 1, tradesOrderFlowRenderer);
            // The trades renderer's TradesOrderFlowRendererSettings is handed to the DOM surface
            // renderer and to the chart. Writes made later through the combo box, the dropdown or
            // the Settings setter all target these trades renderer settings.
            domSurfaceRenderer.OrderFlowRendererSettings = tradesOrderFlowRenderer.TradesOrderFlowRendererSettings;
            ((DomSurfaceChart) chart).DomSurfaceSettings = tradesOrderFlowRenderer.TradesOrderFlowRendererSettings;

            domSurfaceGapsRenderer = new DomSurfaceGapsRenderer();
            // Inserts are chained: gaps go after trades, volume after gaps, then the left profile
            // after volume. From the price renderer onward the order becomes price, trades, gaps,
            // volume, left profile.
            chart.MainWindow.Renderers.Insert(chart.MainWindow.Renderers.IndexOf(tradesOrderFlowRenderer) + 1, domSurfaceGapsRenderer);

            domSurfaceVolumeRenderer = new DomSurfaceVolumeRenderer();
            domSurfaceVolumeRenderer.ThemeChanged(true);
            chart.MainWindow.Renderers.Insert(chart.MainWindow.Renderers.IndexOf(domSurfaceGapsRenderer) + 1, domSurfaceVolumeRenderer);

            ChartLeftProfileRenderer leftProfileRenderer = chart.VolumeAnalysisRenderersSet.LeftProfileRenderer;
            // Removed before reinserting so it appears only once. The IndexOf for the new position
            // is taken after the removal, so the shift caused by removing cannot misplace it.
            chart.MainWindow.Renderers.Remove(leftProfileRenderer);
            chart.MainWindow.Renderers.Insert(chart.MainWindow.Renderers.IndexOf(domSurfaceVolumeRenderer) + 1, leftProfileRenderer);

            // This panel hides the timeframe, range, style and end-of-bar controls and the
            // add-indicator button, and keeps the add-overlay button.
            tfController.Visible = false;
            rangeController.Visible = false;
            styleController.Visible = false;
            endofbarButtonViewController.Visible = false;
            sidebarManager.addOverlayButton.Visible = true;
            sidebarManager.addIndicatorButton.Visible = false;

            chart.timeScaleRendererSettings.DaySeparatorsVisibility = true;
            chart.timeScaleRendererSettings.HourSeparatorsVisibility = true;
            chart.timeScaleRendererSettings.MinuteSeparatorsVisibility = true;

            CustomPluginTitle = new SymbolInPluginTitle(this);

            chart.MainWindow.CheckAndSetXScale();
            ShowOe = false;
            chart.QuickOERenderer.Visible = false;

            if (chart.EndofBarRenderer != null)
            {
                chart.EndofBarRenderer.Visible = false;
            }

            topToolBarRenderer.AddItem(new ToolBarRendererSeparatorItem
            {
                Padding = 5,
                Size = 20,
                StartCoord = 5
            });

            // The combo box lists the three coloring modes from GetLevel2ColoringModes; each
            // item's value is the mode cast to int.
            topToolBarRenderer.AddItem(
                cbOrderBookLevel2ColoringType = new ToolbarRendererComboBoxItem
                {
                    Width = 95,
                    Height = 20,
                    Padding = 5,
                    TextCorrectionY = -2,
                    Items = GetLevel2ColoringModes(),
                    HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Left
                });

            // Preselects the item whose boxed int equals the current Level2ColoringMode cast to
            // int. If no item matches, FirstOrDefault returns null and the combo box starts with
            // no selection. Example: mode None selects the third item.
            cbOrderBookLevel2ColoringType.SelectedItem = cbOrderBookLevel2ColoringType.Items.FirstOrDefault(item => item.Value.Equals((int) tradesOrderFlowRenderer.TradesOrderFlowRendererSettings.Level2ColoringMode));

            cbOrderBookLevel2ColoringType.ValueChanged += OnSortMethodComboBoxSelectedIndexChanged;

            // Text-only button. Its caption is assigned in Localize, and a click opens the options
            // dropdown through OnDomOptionsDotsRendererMouseClick.
            topToolBarRenderer.AddItem(
                btDomOptionsDotsRenderer = new ToolBarRendererButtonItem
                {
                    ContentType = ToolBarRendererButtonItemContentType.Text,
                    Font = Fonts.UbuntuBold10,
                    Padding = 5,
                    Height = 20,
                    TextCorrectionY = -2,
                });

            btDomOptionsDotsRenderer.OnMouseClick += OnDomOptionsDotsRendererMouseClick;

            // Inserted at the current index of showQuickTradingToolbarButton, which pushes that
            // button one place on, so this one sits just before it. Its check state comes from
            // ShowOrderBook at creation and is later kept in step by OnShowOrderBookChanged.
            topToolBarRenderer.InsertItem(
                domOptionButtonShowOrderBook = new ToolBarRendererButtonItem
                {
                    Width = 20,
                    Height = 20,
                    Mode = ToolBarRendererImageButtonItemMode.Check,
                    Padding = 5,
                    Glyph = a.bj.쓺쒩(),
                    Checked = ShowOrderBook,
                    HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right
                }, topToolBarRenderer.Items.IndexOf(showQuickTradingToolbarButton));
            domOptionButtonShowOrderBook.OnMouseClick += OnDomOptionButtonShowOrderBookClick;

            // Checked comes from AutoCenter, which may already hold a value set before the button
            // existed.
            topToolBarRenderer.AddItem(
                domOptionButtonAutocenter = new ToolBarRendererButtonItem
                {
                    Width = 20,
                    Height = 20,
                    Mode = ToolBarRendererImageButtonItemMode.Check,
                    Padding = 5,
                    Glyph = a.bj.쓺쓉(),
                    Checked = AutoCenter,
                    HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Left
                });
            domOptionButtonAutocenter.OnMouseClick += OnDomOptionButtonAutocenterClick;

            // Has no initial Checked value; the click handler and the Settings setter set it from
            // the info window's DisplayVariants.
            topToolBarRenderer.AddItem(
                domOptionButtonSwichInfoWindow = new ToolBarRendererButtonItem
                {
                    Width = 20,
                    Height = 20,
                    Mode = ToolBarRendererImageButtonItemMode.Check,
                    Padding = 5,
                    Glyph = a.bj.쓢쓁(),
                    HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Left
                });

            domOptionButtonSwichInfoWindow.OnMouseClick += OnDomOptionButtonSwichInfoWindowClick;

            // Seven volume-analysis features are disallowed for this panel; the left profile
            // renderer placed above is not among them.
            VolumeAnalisisBar.AllowCluster = false;
            VolumeAnalisisBar.AllowStepProfile = false;
            VolumeAnalisisBar.AllowTimeAndSales = false;
            VolumeAnalisisBar.AllowPowerTrades = false;
            VolumeAnalisisBar.AllowRightProfile = false;
            VolumeAnalisisBar.AllowTimeStatistics = false;
            VolumeAnalisisBar.AllowTimeHistogram = false;

            // Subscribes this panel to the static Tick, so OnStart runs every 100 ms on a timer
            // thread until Dispose removes it. Until then the static event keeps the panel
            // reachable.
            Tick += OnStart;
        }

        /// <summary>
        /// Toggles the info window between Side and Top. Switching to Top also docks it Above,
        /// while switching back to Side leaves Docked as it was. The button is checked exactly when
        /// the result is Side. Nothing happens when InfoWindowRenderer is null.
        /// </summary>
        private void OnDomOptionButtonSwichInfoWindowClick(ToolBarRendererBaseItem _)
        {
            if (chart.InfoWindowRenderer != null)
            {
                chart.InfoWindowRenderer.DisplayVariants = chart.InfoWindowRenderer.DisplayVariants == DisplayVariants.Side ? DisplayVariants.Top : DisplayVariants.Side;
                if (chart.InfoWindowRenderer.DisplayVariants == DisplayVariants.Top)
                {
                    chart.InfoWindowRenderer.Docked = InfoWindowDockingType.Above;
                }

                domOptionButtonSwichInfoWindow.Checked = chart.InfoWindowRenderer.DisplayVariants == DisplayVariants.Side;
            }
        }

        /// <summary>
        /// Goes through the AutoCenter setter, so the chart flag and the button state change
        /// together.
        /// </summary>
        private void OnDomOptionButtonAutocenterClick(ToolBarRendererBaseItem obj)
        {
            AutoCenter = !AutoCenter;
        }

        /// <summary>
        /// Goes through ShowOrderBook to update the chart; the button is resynced by
        /// OnShowOrderBookChanged when the chart raises ShowOrderBookChanged.
        /// </summary>
        private void OnDomOptionButtonShowOrderBookClick(ToolBarRendererBaseItem _)
        {
            ShowOrderBook = !ShowOrderBook;
        }

        private void OnShowOrderBookChanged()
        {
            if (domOptionButtonShowOrderBook != null)
            {
                domOptionButtonShowOrderBook.Checked = ShowOrderBook;
            }
        }

        /// <summary>
        /// Opens the options plugin as a dropdown under the dots button. The anchor is half a
        /// button width left of the button's X, converted to screen coordinates, then moved down by
        /// the button height. Example: X 200, Width 40, Y 4 and Height 20 give PointToScreen(180,
        /// 4), and the dropdown goes 20 pixels below that point. The plugin receives the trades
        /// renderer settings, the ShowPanelSettings callback and the chart model.
        /// </summary>
        private void OnDomOptionsDotsRendererMouseClick(ToolBarRendererBaseItem obj)
        {
            Rectangle toolbarItemRect = btDomOptionsDotsRenderer.ClientRectangle;
            Point pntScreem = topToolBarRenderer.PointToScreen(toolbarItemRect.X - toolbarItemRect.Width / 2, toolbarItemRect.Y);
            Point dropDownLocation = new Point(pntScreem.X, pntScreem.Y + toolbarItemRect.Height);
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = a.bj.쑻쓍(),
                Parameters = new PluginParameters(a.bj.쓛(), tradesOrderFlowRenderer.TradesOrderFlowRendererSettings)
                    .Add(a.bj.쑻쓪(), new Action<string, ICustomizable>(ShowPanelSettings))
                    .Add(a.bj.쑻쓘(), chart.Model)
                    .Add(a.bj.쒇쓂(), NativeWindowDefaultPositionType.Location)
                    .Add(a.bj.쓢쓯(), dropDownLocation)
            });
        }

        /// <summary>
        /// Tick handler, run on a timer thread every 100 ms. It syncs settings through CheckSymbol,
        /// calls OnTimerTick on the main series' DomSurfaceHistoricalData when there is one, then
        /// redraws. Exceptions are discarded, since one thrown out of a System.Threading.Timer
        /// callback would go unhandled on a thread-pool thread.
        /// </summary>
        private void OnStart()
        {
            try
            {
                CheckSymbol();
                DomSurfaceHistoricalData domSurfaceHistoricalData = chart.MainCashItemSeries?.CashItem?.historicalData as DomSurfaceHistoricalData;
                domSurfaceHistoricalData?.OnTimerTick();

                chart.RedrawBuffer();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the chosen mode into the trades renderer settings; OnAsyncTimer later syncs the
        /// other direction.
        /// </summary>
        private void OnSortMethodComboBoxSelectedIndexChanged()
        {
            tradesOrderFlowRenderer.TradesOrderFlowRendererSettings.Level2ColoringMode = (TradesOrderFlowLevel2ColoringMode)cbOrderBookLevel2ColoringType.SelectedItem.Value;
        }

        /// <summary>
        /// Creates the chart this panel works with; the casts to DomSurfaceChart elsewhere in this
        /// class depend on it.
        /// </summary>
        protected override Chart ChartFactory()
        {
            return new DomSurfaceChart(Window.CreateRenderingControl(a.bj.쓀쒰()), this, FormattedValueProvider);
        }

        /// <summary>
        /// Replaces the base symbol lookup with a toolbar symbol item owned by this panel. Value
        /// changes and drag-drop starts go to SymbolController_ValueChanged and
        /// SymbolController_OnDoDragDrop.
        /// </summary>
        protected override void InitializeSymbolLookup()
        {
            symbolController = new ToolBarRendererSymbolItem
            {
                Owner = this
            };
            symbolController.ValueChanged += SymbolController_ValueChanged;
            symbolController.OnDoDragDrop += SymbolController_OnDoDragDrop;
        }

        /// <summary>
        /// The new historical data is cast with as, so the trades renderer gets null when it is not
        /// DomSurfaceHistoricalData. UpdateHistoryFromTime runs afterwards because HistoryFromTime
        /// lives on the historical data object; without it, a fresh object would lack the current
        /// depth.
        /// </summary>
        private void OnRecreateMainSeriesRenderer(ChartCashItemSeries newSeries)
        {
            if (tradesOrderFlowRenderer != null)
            {
                tradesOrderFlowRenderer.HistoricalData = newSeries.CashItem.historicalData as DomSurfaceHistoricalData;
            }

            UpdateHistoryFromTime();
        }

        /// <summary>
        /// Does not read which range is selected. Whenever a selection exists, it sends the
        /// HistoryPeriod command with two default(DateTime) values. With no controller or no
        /// selection, nothing is sent.
        /// </summary>
        protected override void SelectHistoryRange()
        {
            if (rangeController == null || rangeController.SelectedItem == null)
            {
                return;
            }

            chart.Controller.ExecuteCommand(new ChartMvcCommand(ModelDataType.HistoryPeriod), new DateTime[2]);
        }

        /// <summary>
        /// Every toolbar item is null-checked because the items are created only in Initialize; a
        /// Localize call before that would find them null.
        /// </summary>
        public override void Localize()
        {
            base.Localize();

            cbOrderBookLevel2ColoringType?.Localize(PluginInfo.FolderName);

            if (btDomOptionsDotsRenderer != null)
            {
                // After localization, the caption is uppercased with the current culture, since
                // ToUpper is called without arguments.
                btDomOptionsDotsRenderer.Text = loc._(a.bj.쓺쒘(), null, a.bj.쓺쑿()).ToUpper();
            }

            if (domOptionButtonShowOrderBook != null)
            {
                domOptionButtonShowOrderBook.Tooltip = loc._(a.bj.쓺쒠(), null, a.bj.쓺쑿());
            }

            if (domOptionButtonAutocenter != null)
            {
                domOptionButtonAutocenter.Tooltip = loc._(a.bj.쓺쒯(), null, a.bj.쓺쑿());
            }

            if (domOptionButtonSwichInfoWindow != null)
            {
                domOptionButtonSwichInfoWindow.Tooltip = loc._(a.bj.쓺쒒(), null, a.bj.쓺쑿());
            }
        }

        protected override HistoryAggregation DefaultHistoryAggregation => new HistoryAggregationTick(HistoryType.Mid);

        public override IList<SettingItem> Settings
        {
            // The getter adjusts visibility inside the base list, then appends four entries: the
            // trades renderer group, the volume renderer group, and the ShowOrderBook and
            // AutoCenter booleans. Their names are the ones the setter looks up, so renaming one
            // side breaks restoring.
            get
            {
                // The visibility loop runs only when base.Settings is a List<SettingItem>.
                List<SettingItem> settings = base.Settings as List<SettingItem>;
                // Null when the named item or its SeparatorGroup is missing; in that case the
                // setting moved below keeps its own group.
                SettingItemSeparatorGroup generalSeparator = settings?.GetItemByName(a.bj.쓴쒌())?.SeparatorGroup;

                if (settings != null)
                {
                    foreach (SettingItem item in settings)
                    {
                        if (item.Name == a.bj.쓴쓖())
                        {
                            if (item.Value is List<SettingItem> historicalSettings)
                            {
                                // The historical group's visibility becomes
                                // default(VisibilityMode), and selected children are marked
                                // Generic below.
                                item.VisibilityMode = default(VisibilityMode);

                                foreach (SettingItem setting in historicalSettings)
                                {
                                    string name = setting.Name;
                                    // Nine named children of the historical group become Generic;
                                    // any other name keeps its visibility.
                                    if (name == a.bj.쓴쒆() || name == a.bj.쓴쓓() || name == a.bj.쓺쓋() || name == a.bj.쓺쒞() || name == a.bj.쒁쓓() || name == a.bj.쓺쓕()
                                        || name == a.bj.쒁쒽() || name == a.bj.쒁쓨() || name == a.bj.쒁쒎())
                                    {
                                        setting.VisibilityMode = VisibilityMode.Generic;
                                    }

                                    // In this nested list, every item except the two named
                                    // a.bj.쓠쒵() and a.bj.쓠쓢() becomes Generic.
                                    if (setting.Name == a.bj.쓴쓫())
                                    {
                                        if (setting.Value is IList<SettingItem> settingItems)
                                        {
                                            foreach (SettingItem currentItem in settingItems)
                                            {
                                                if (currentItem.Name != a.bj.쓠쒵() && currentItem.Name != a.bj.쓠쓢())
                                                {
                                                    currentItem.VisibilityMode = VisibilityMode.Generic;
                                                }
                                            }
                                        }
                                    }

                                    // In the colors list, the item named a.bj.쓴쒗() is hidden while
                                    // the list as a whole becomes Generic. The setter adds a group
                                    // of this same name when it finds the pair color item.
                                    if (setting.Name == a.bj.쓴쓳())
                                    {
                                        if (setting.Value is List<SettingItem> colors)
                                        {
                                            foreach (SettingItem currentItem in colors)
                                            {
                                                if (currentItem.Name == a.bj.쓴쒗())
                                                {
                                                    currentItem.Visible = false;
                                                }
                                            }

                                            setting.VisibilityMode = VisibilityMode.Generic;
                                        }
                                    }

                                    // Moves this setting under the general separator group when
                                    // one was found.
                                    if (generalSeparator != null && setting.Name == a.bj.쒇쓌())
                                    {
                                        setting.SeparatorGroup = generalSeparator;
                                    }
                                }
                            }
                        }

                        if (item.Name == a.bj.쓠쓀())
                        {
                            item.VisibilityMode = default(VisibilityMode);
                        }
                        else if (item.Name == a.bj.쓴쒸())
                        {
                            item.VisibilityMode = VisibilityMode.Generic;
                        }
                    }
                }

                // Set just before the renderer's Settings are read for the group below.
                tradesOrderFlowRenderer.TradesOrderFlowRendererSettings.CurrentSymbol = CurrentSymbol;

                SettingItemGroup tradesOrderFlowSettings = new SettingItemGroup(a.bj.쓠쓴(), tradesOrderFlowRenderer.TradesOrderFlowRendererSettings.Settings);
                settings.Add(tradesOrderFlowSettings);

                SettingItemGroup vol = new SettingItemGroup(a.bj.쓠쒇(), domSurfaceVolumeRenderer.Settings);
                settings.Add(vol);

                // SortIndex 1000 and the general separator group place the order-book flag with
                // the general settings.
                settings.Add(new SettingItemBoolean(a.bj.쓠쑻(), ShowOrderBook)
                {
                    Text = loc._(a.bj.쓠쒁(), null, a.bj.쓺쑿()),
                    SeparatorGroup = generalSeparator,
                    SortIndex = 1000
                });
                settings.Add(new SettingItemBoolean(a.bj.쓠쓺(), AutoCenter)
                {
                    VisibilityMode = VisibilityMode.Generic
                });

                return settings;
            }
            // The setter first rewrites parts of the incoming list, then lets the base apply it,
            // then hands back the renderer groups and the two flags by the names the getter uses.
            // Missing items are skipped, so a partial list keeps the current values.
            set
            {
                // If the historical group holds the pair color item a.bj.쓴쒳(), a copy renamed
                // a.bj.쒁쓲() is wrapped in a new group named a.bj.쓴쓳() and added. That matches the
                // colors group shape the getter processes. The original item stays in place.
                if (value.GetItemByName(a.bj.쓴쓖()) is SettingItemGroup historicalSettings)
                {
                    if (historicalSettings.Value is List<SettingItem> historicalSettingsValue)
                    {
                        SettingItemPairColor settingItemOrderFlowBarsColor = historicalSettingsValue.GetItemByName(a.bj.쓴쒳()) as SettingItemPairColor;

                        if (settingItemOrderFlowBarsColor != null)
                        {
                            SettingItem settingOrderFlowBarsForegroundColor = settingItemOrderFlowBarsColor.GetCopy();
                            settingOrderFlowBarsForegroundColor.Name = a.bj.쒁쓲();
                            historicalSettingsValue.Add(new SettingItemGroup(a.bj.쓴쓳(), new List<SettingItem> { settingOrderFlowBarsForegroundColor }));
                        }
                    }
                }

                // Applies only to lists with more than 10 top-level items that lack the item at
                // path a.bj.쓴쒤(), a.bj.쓠쓠(). In that case a select value of 0 at one historical
                // path is raised to 1, and the value at another path is replaced by an empty list.
                // Example: 12 items with no such path get both changes; 10 items get neither.
                if (value.Count > 10 && value.GetItemByPath(a.bj.쓴쒤(), a.bj.쓠쓠()) == null)
                {
                    SettingItem setting = value.GetItemByPath(a.bj.쓴쓖(), a.bj.쓴쓘(), a.bj.쓠쒤());

                    if (setting != null)
                    {
                        if (setting.Value is SelectItem settingValue && (int) settingValue.Value == 0)
                        {
                            ((SelectItem) setting.Value).Value = 1;
                        }
                    }

                    SettingItem setting2 = value.GetItemByPath(a.bj.쓴쓖(), a.bj.쓴쓘(), a.bj.쓠쓖());

                    if (setting2 != null)
                    {
                        setting2.Value = new List<SettingItem>();
                    }
                }

                // The base applies the list, already changed above, before the renderer groups are
                // applied.
                base.Settings = value;

                // Both type tests must pass; a group whose value is not a List<SettingItem> leaves
                // the renderer settings untouched.
                if (value.GetItemByName(a.bj.쓠쓴()) is SettingItemGroup tradesOrderFlowSettingsGroup && tradesOrderFlowSettingsGroup.Value is List<SettingItem> tradesOrderFlowSettings)
                {
                    tradesOrderFlowRenderer.TradesOrderFlowRendererSettings.Settings = tradesOrderFlowSettings;
                }

                if (value.GetItemByName(a.bj.쓠쒇()) is SettingItemGroup volumeSettingsGroup && volumeSettingsGroup.Value is List<SettingItem> volumeSettings)
                {
                    domSurfaceVolumeRenderer.Settings = volumeSettings;
                }

                // Assigned through the properties, so the values reach the chart, and for
                // AutoCenter also its button.
                if (value.GetItemByName(a.bj.쓠쑻()) is SettingItemBoolean showOrderBook)
                {
                    ShowOrderBook = (bool) showOrderBook.Value;
                }

                if (value.GetItemByName(a.bj.쓠쓺()) is SettingItemBoolean autocenter)
                {
                    AutoCenter = (bool) autocenter.Value;
                }

                // Re-derives the info-window button state the same way the click handler does:
                // checked means Side.
                if (domOptionButtonSwichInfoWindow != null)
                {
                    domOptionButtonSwichInfoWindow.Checked = chart.InfoWindowRenderer.DisplayVariants == DisplayVariants.Side;
                }
            }
        }

        /// <summary>
        /// Builds a parent visual group (sort 10) with four localized children sorted 9, 10, 20 and
        /// 30, and assigns them to four items under the historical settings path. The item
        /// a.bj.쓠쒿() joins the visual group that a.bj.쒥() has at this point. The trades group sorts
        /// at 5 and the volume group at 50.
        /// </summary>
        public override void ProcessSettingsVisualGroups(IList<SettingItem> settings)
        {
            base.ProcessSettingsVisualGroups(settings);

            SettingItemVisualGroup group0 = new SettingItemVisualGroup(a.bj.쓠쓯(), 10);
            SettingItemVisualGroup group1 = new SettingItemVisualGroup(loc._(a.bj.쓠쒉(), null, a.bj.쓺쑿()), 9, group0);
            SettingItemVisualGroup group2 = new SettingItemVisualGroup(loc._(a.bj.쒇쓅(), null, a.bj.쓺쑿()), 10, group0);
            SettingItemVisualGroup group3 = new SettingItemVisualGroup(loc._(a.bj.쓠쒊(), null, a.bj.쓺쑿()), 20, group0);
            SettingItemVisualGroup group4 = new SettingItemVisualGroup(loc._(a.bj.쒇쒰(), null, a.bj.쓺쑿()), 30, group0);

            settings.ApplyVisualGroup(group1, a.bj.쓴쓖(), a.bj.쓠쓏());
            settings.ApplyVisualGroup(group2, a.bj.쓴쓖(), a.bj.쓠쒹());
            settings.ApplyVisualGroup(group3, a.bj.쓴쓖(), a.bj.쓠쒜());
            settings.ApplyVisualGroup(group4, a.bj.쓴쓖(), a.bj.쓠쒌());

            // Reads the visual group that a.bj.쒥() holds after the base pass above has run.
            SettingItemVisualGroup group5 = settings.GetItemByName(a.bj.쒥()).VisualGroup as SettingItemVisualGroup;
            settings.ApplyVisualGroup(group5, a.bj.쓠쒿());

            // TradesOrderFlow
            SettingItemVisualGroup groupTofSettings = new SettingItemVisualGroup(loc._(a.bj.쒇쒍(), null, a.bj.쓺쑿()), 5);
            settings.ApplyVisualGroup(groupTofSettings, a.bj.쓠쓴());

            // Volume renderer
            SettingItemVisualGroup groupVolRenderer = new SettingItemVisualGroup(loc._(a.bj.쑻쒊(), null, a.bj.쓺쑿()), 50);
            settings.ApplyVisualGroup(groupVolRenderer, a.bj.쓠쒇());
        }

        /// <summary>
        /// The redraw is skipped until Initialize has created domSurfaceRenderer, so settings
        /// applied earlier do not touch the chart here.
        /// </summary>
        public override void UpdateSettings()
        {
            base.UpdateSettings();

            if (domSurfaceRenderer != null)
            {
                chart.RedrawBuffer();
            }
        }

        /// <summary>
        /// Removes this panel's handlers before base disposal. Dropping the Tick handler matters
        /// most: Tick is static, so without this the timer would keep calling OnStart on a disposed
        /// panel.
        /// </summary>
        public override void Dispose()
        {
            if (chart is DomSurfaceChart domChart)
            {
                domChart.ShowOrderBookChanged -= OnShowOrderBookChanged;
            }

            Tick -= OnStart;

            if (cbOrderBookLevel2ColoringType != null)
            {
                cbOrderBookLevel2ColoringType.ValueChanged -= OnSortMethodComboBoxSelectedIndexChanged;
            }

            if (btDomOptionsDotsRenderer != null)
            {
                btDomOptionsDotsRenderer.OnMouseClick -= OnDomOptionsDotsRendererMouseClick;
            }

            base.Dispose();
        }

        /// <summary>
        /// Any group other than a.bj.쓴쓹() is replaced by a.bj.쒇쒍(), the key also used for the
        /// trades renderer's visual group title.
        /// </summary>
        protected override void ShowPanelSettings(string group = "View", ICustomizable customizable = null)
        {
            if (group == a.bj.쓴쓹())
            {
                base.ShowPanelSettings(group, customizable);
            }
            else
            {
                base.ShowPanelSettings(a.bj.쒇쒍(), customizable);
            }
        }


        /// <summary>
        /// Copies three values from the trades renderer settings into the DomSurfaceHistoricalData,
        /// each only when it differs, then assigns HistoryDepth. Nothing happens until the model
        /// has a symbol that is not in the Fabricated state and domSurfaceRenderer exists. Errors
        /// are logged rather than thrown, because callers include the timer thread.
        /// </summary>
        private void CheckSymbol()
        {
            try
            {
                if (chart?.Model != null && chart.Model.Symbol != null && chart.Model.Symbol.State != BusinessObjectState.Fabricated && domSurfaceRenderer != null)
                {
                    DomSurfaceTradesRenderer currentRenderer = tradesOrderFlowRenderer;
                    if (currentRenderer != null && currentRenderer.TradesOrderFlowRendererSettings != null)
                    {
                        DomSurfaceHistoricalData domSurfaceHistoricalData = chart.MainCashItemSeries?.CashItem.historicalData as DomSurfaceHistoricalData;

                        if (domSurfaceHistoricalData != null)
                        {
                            if (domSurfaceHistoricalData.Level2Count != tradesOrderFlowRenderer.TradesOrderFlowRendererSettings.DomLevelsCount)
                            {
                                domSurfaceHistoricalData.Level2Count = tradesOrderFlowRenderer.TradesOrderFlowRendererSettings.DomLevelsCount;
                            }

                            if (domSurfaceHistoricalData.MaxPointCount != tradesOrderFlowRenderer.TradesOrderFlowRendererSettings.MaxPointCount)
                            {
                                domSurfaceHistoricalData.MaxPointCount = tradesOrderFlowRenderer.TradesOrderFlowRendererSettings.MaxPointCount;
                            }

                            // NaN never compares equal, and Math.Abs(NaN - x) > double.Epsilon is
                            // false, so without the IsNaN test an unset NaN tick size would never
                            // be replaced. Example: NaN with a symbol tick of 0.25 becomes 0.25,
                            // while 0.25 against 0.25 is left alone.
                            if (double.IsNaN(domSurfaceHistoricalData.CustomTickSize) || Math.Abs(domSurfaceHistoricalData.CustomTickSize - chart.Model.CurrentSymbolTickSize) > double.Epsilon)
                            {
                                domSurfaceHistoricalData.CustomTickSize = chart.Model.CurrentSymbolTickSize;
                            }

                            // Assigned unconditionally, but the HistoryDepth setter returns early
                            // when the value is unchanged.
                            HistoryDepth = tradesOrderFlowRenderer.TradesOrderFlowRendererSettings.HistoryDepth;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Core.Instance.Loggers.Log(exception);
            }
        }

        public override void OnAsyncTimer()
        {
            CheckSymbol();

            base.OnAsyncTimer();

            // True when more than 180 seconds have passed since the last check. On the first pass
            // the span since DateTime.MinValue is huge, so the block is entered, the inner check
            // is skipped, and only the time is stored.
            if ((Core.Instance.TimeUtils.DateTimeUtcNow - lastDdeSubscribedCheckTime).TotalSeconds > 180)
            {
                if (lastDdeSubscribedCheckTime != DateTime.MinValue)
                {
                    string symbolQuoteConsolidated = a.bj.쓠쓮();
                    // Allowed if a licence rule item exists for a.bj.쓠쓮() or, failing that, for
                    // a.bj.쑻쒌(). Otherwise the RulesManager is asked whether the chart's symbol is
                    // allowed under either key.
                    bool isAllowed = Core.Instance.Licences.GetLicenceRuleItem(symbolQuoteConsolidated) is not null;

                    if (!isAllowed)
                    {
                        isAllowed = Core.Instance.Licences.GetLicenceRuleItem(a.bj.쑻쒌()) is not null;
                    }

                    if (!isAllowed)
                    {
                        isAllowed = Core.Instance.RulesManager.IsAllowedBySymbol(chart?.Model?.Symbol, a.bj.쑻쒌()) || Core.Instance.RulesManager.IsAllowedBySymbol(chart?.Model?.Symbol, a.bj.쓠쓮());
                    }

                    // When nothing allows it, the DOM surface cache is cleared, the chart is
                    // refreshed, and a licence error is reported with a.bj.쓠쑾(). This repeats
                    // every 180 seconds while the condition holds.
                    if (!isAllowed)
                    {
                        (chart?.MainCashItemSeries.CashItem as DomSurfaceCashItem)?.ClearCache();
                        chart?.RefreshChart();
                        Core.Instance.Licences.OnLicenceCheckError(a.bj.쓠쑾(), string.Empty);
                    }
                }

                lastDdeSubscribedCheckTime = Core.Instance.TimeUtils.DateTimeUtcNow;
            }

            if (cbOrderBookLevel2ColoringType != null)
            {
                // Resyncs the combo box when the mode was changed elsewhere, such as through the
                // options dropdown, which is handed the trades renderer settings. With no
                // selection the resync is skipped.
                if (cbOrderBookLevel2ColoringType.SelectedItem != null && (TradesOrderFlowLevel2ColoringMode)cbOrderBookLevel2ColoringType.SelectedItem.Value != tradesOrderFlowRenderer.TradesOrderFlowRendererSettings.Level2ColoringMode)
                {
                    cbOrderBookLevel2ColoringType.SelectedItem = cbOrderBookLevel2ColoringType.Items.FirstOrDefault(item => item.Value.Equals((int) tradesOrderFlowRenderer.TradesOrderFlowRendererSettings.Level2ColoringMode));
                    topToolBarRenderer.BGisDirty();
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds a fresh list on each call with three entries in this order: ByTottalVolume,
        /// ByPriceLevelVolume, None. Each value is the enum cast to int, which is what the
        /// preselection and the resync compare against.
        /// </summary>
        private List<ComboItem> GetLevel2ColoringModes()
        {
            List<ComboItem> comboItems = new List<ComboItem>
            {
                new ComboItem(loc.key(a.bj.쓠쓎()),   (int) TradesOrderFlowLevel2ColoringMode.ByTottalVolume),
                new ComboItem(loc.key(a.bj.쓠쓤()),   (int) TradesOrderFlowLevel2ColoringMode.ByPriceLevelVolume),
                new ComboItem(loc.key(a.bj.쑻쒝()), (int) TradesOrderFlowLevel2ColoringMode.None)
            };

            return comboItems;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Calls ToBegin once on the DomSurfaceChart and leaves the AutoCenter flag untouched; with
        /// no chart it does nothing.
        /// </summary>
        public void Autocenter()
        {
            if (chart != null)
            {
                ((DomSurfaceChart) chart).ToBegin();
            }
        }

        /// <summary>
        /// Does nothing unless the main series carries DomSurfaceHistoricalData. A zero
        /// historyDepth writes default(DateTime); otherwise it writes the current UTC time minus
        /// the depth, fixed at the moment of the call. Example: 30 minutes at 12:00 UTC gives 11:30
        /// UTC.
        /// </summary>
        private void UpdateHistoryFromTime()
        {
            if (!(chart?.MainCashItemSeries?.CashItem?.historicalData is DomSurfaceHistoricalData historicalData))
            {
                return;
            }

            historicalData.HistoryFromTime = historyDepth == default(TimeSpan) ? default(DateTime) : Core.Instance.TimeUtils.DateTimeUtcNow - historyDepth;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Static container shared by all panels; it allows custom hotkeys of the HistoricalData
        /// and InfoWidget types and starts with none defined.
        /// </summary>
        public static CustomHotkeysContainer CustomHotkeysContainer { get; set; } = new CustomHotkeysContainer
        {
            SupportedCustomHotkeys = new[]
            {
                CustomHotkeysType.HistoricalData,
                CustomHotkeysType.InfoWidget
            },
            CustomHotkeys = new List<CustomHotkey>()
        };

        /// <summary>
        /// Built once when the type initializes and shared by every panel. Nine
        /// OEQtyButtonByIndexHotkey entries cover indexes 0 through 8. Each drawing hotkey has
        /// NativeKey.None with no modifiers, plus a localized text and a name from a.bj; the two
        /// use the same member except in the Channel entry.
        /// </summary>
        public static List<Hotkey> Hotkeys { get; } = new List<Hotkey>
        {
            new CallPanelMethodHotkey01(),
            new CallPanelMethodHotkey02(),
            new CallPanelMethodHotkey03(),
            new CallPanelMethodHotkey04(),
            new CallPanelMethodHotkey05(),
            new CallPanelMethodHotkey06(),
            new CallPanelMethodHotkey07(),
            new CallPanelMethodHotkey08(),
            new CallPanelMethodHotkey09(),
            new CallPanelMethodHotkey10(),
            new CallPanelMethodHotkey11(),
            new CallPanelMethodHotkey12(),
            new CallPanelMethodHotkey13(),
            new CallPanelMethodHotkey14(),
            new CallPanelMethodHotkey15(),
            new LinkSymbolHotkey(),
            new CallPanelMethodHotkey16(),
            new CallPanelMethodHotkey17(),
            new CallPanelMethodHotkey18(),
            new CallPanelMethodHotkey19(),
            new CallPanelMethodHotkey20(),
            new CallPanelMethodHotkey21(),
            new CallPanelMethodHotkey22(),
            new CallPanelMethodHotkey23(),
            new CallPanelMethodHotkey24(),
            new CallPanelMethodHotkey25(),
            new CallPanelMethodHotkey26(),
            new CallPanelMethodHotkey27(),
            new OEQtyButtonByIndexHotkey(0),
            new OEQtyButtonByIndexHotkey(1),
            new OEQtyButtonByIndexHotkey(2),
            new OEQtyButtonByIndexHotkey(3),
            new OEQtyButtonByIndexHotkey(4),
            new OEQtyButtonByIndexHotkey(5),
            new OEQtyButtonByIndexHotkey(6),
            new OEQtyButtonByIndexHotkey(7),
            new OEQtyButtonByIndexHotkey(8),
            new ZoomInHotkey(),
            new ZoomOutHotkey(),
            new EnableMouseTradingHotkey(),
            new ShowObjectMangerHotkey(),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓵()), a.bj.쓀쓵()), DrawingType.Arrow),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒢()), a.bj.쓀쒢()), DrawingType.VerticalLine),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓡()), a.bj.쓀쓡()), DrawingType.Selection),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓒()), a.bj.쓀쓒()), DrawingType.HorizontalLine),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓹()), a.bj.쓀쓹()), DrawingType.Templates),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓪()), a.bj.쓀쓪()), DrawingType.Note),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓘()), a.bj.쓀쓘()), DrawingType.Text),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓜()), a.bj.쓀쓜()), DrawingType.Polyline),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒻()), a.bj.쓀쒻()), DrawingType.passivePriceRange),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒗()), a.bj.쓀쒗()), DrawingType.Marker),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒳()), a.bj.쓀쒳()), DrawingType.Fibonacci),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒴()), a.bj.쓀쒴()), DrawingType.Gannfan),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒸()), a.bj.쓀쒸()), DrawingType.EllipseByCenterAndPoint),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒋()), a.bj.쓀쒋()), DrawingType.TrendLine),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒆()), a.bj.쓀쒱()), DrawingType.Channel),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓩()), a.bj.쓀쓩()), DrawingType.DerivativeChannel),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒅()), a.bj.쓀쒅()), DrawingType.Ruler),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓭()), a.bj.쓀쓭()), DrawingType.Median),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓶()), a.bj.쓀쓶()), DrawingType.SpeedResistLines),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓂()), a.bj.쓀쓂()), DrawingType.Rectangle),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒽()), a.bj.쓀쒽()), DrawingType.EllipseByTwoPoints),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓨()), a.bj.쓀쓨()), DrawingType.TriangleEquilateral),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒎()), a.bj.쓀쒎()), DrawingType.TriangleRectangled),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓔()), a.bj.쓀쓔()), DrawingType.TriangleObtuse),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓓()), a.bj.쓀쓓()), DrawingType.TrianglePitchfork),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓫()), a.bj.쓀쓫()), DrawingType.ArcsRiemann),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쑼()), a.bj.쓀쑼()), DrawingType.ArcsRiemannReverse),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒬()), a.bj.쓀쒬()), DrawingType.LayoutLineVertical),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒨()), a.bj.쓀쒨()), DrawingType.PolygonRectangle),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓱()), a.bj.쓀쓱()), DrawingType.PolygonTriangle),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓃()), a.bj.쓀쓃()), DrawingType.PolygonEllipse),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒡()), a.bj.쓀쒡()), DrawingType.LayoutLineHorizontal),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒪()), a.bj.쓀쒪()), DrawingType.AnalyticTrendLine),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓟()), a.bj.쓀쓟()), DrawingType.SymbolsGann),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒣()), a.bj.쓀쒣()), DrawingType.SectorGann),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓆()), a.bj.쓀쓆()), DrawingType.Sphere),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓲()), a.bj.쓀쓲()), DrawingType.Cone),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓥()), a.bj.쓀쓥()), DrawingType.ElliotImpulse),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒺()), a.bj.쓀쒺()), DrawingType.SymbolLabel),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒧()), a.bj.쓀쒧()), DrawingType.SymbolRelativeStrength),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓚()), a.bj.쓀쓚()), DrawingType.TironeLevels),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓣()), a.bj.쓀쓣()), DrawingType.ElliotCorrection),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒭()), a.bj.쓀쒭()), DrawingType.Pitchfork),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓇()), a.bj.쓀쓇()), DrawingType.FibonacciTimeZones),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒚()), a.bj.쓀쒚()), DrawingType.FibonacciFan),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓊()), a.bj.쓀쓊()), DrawingType.SqareCross),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒈()), a.bj.쓀쒈()), DrawingType.FibonacciArc),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒼()), a.bj.쓀쒼()), DrawingType.FibonacciRetracement),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쓰()), a.bj.쓀쓰()), DrawingType.FibonacciParallelLines),
            new DrawDrawingToolHotkey(new HotkeyInformation(NativeKey.None, NativeModifierKeys.None, loc.key(a.bj.쓀쒶()), a.bj.쓀쒶()), DrawingType.FibonacciTrendRetrace),
            new ChangeSymbolHotkey(),
            new CopySelectedToolsHotkey(),
            new PasteAllToolsHotkey(),
            new RefreshHotkey(),
            new ReloadFromServerHotkey(),
            RemoveChartObjectsHotkey.RemoveAllObjects(),
            RemoveChartObjectsHotkey.RemoveDrawings(),
            new CollapseAllPositionsAndOrdersHotkey(),
            MakeScreenshotHotkey.Create(),
            new ToggleShowOutOfSessionHistoryHotkey(),
            new CallPanelMethodHotkey28(),
            new CallPanelMethodHotkey29(),
            new CallPanelMethodHotkey30(),
            new CallPanelMethodHotkey31(),
            new SetPriceLevelsHotkey(),
            new SetPriceLevelsVisibilityHotkey()
        };

        private static Dictionary<Symbol, IList<SettingItem>> settingsForSymbolCache = new Dictionary<Symbol, IList<SettingItem>>();

        /// <summary>
        /// Returns the static dictionary, so all DOMSurfacePanel instances share one cache, and
        /// assigning SettingsForSymbolCache swaps it for every panel.
        /// </summary>
        protected override Dictionary<Symbol, IList<SettingItem>> SettingsForSymbolCacheActive => SettingsForSymbolCache;

        public static Dictionary<Symbol, IList<SettingItem>> SettingsForSymbolCache
        {
            get => settingsForSymbolCache;
            set => settingsForSymbolCache = value;
        }

        #endregion

        #region Variables

        /// <summary>
        /// Kept in a static field so the System.Threading.Timer stays referenced; an unreferenced
        /// timer can be garbage-collected and stop firing.
        /// </summary>
        private static Timer timer;
        /// <summary>
        /// Static and private: every panel subscribes to this same event, which is raised from the
        /// timer thread.
        /// </summary>
        private static event Action Tick;
        public DomSurfaceRenderer domSurfaceRenderer;
        public DomSurfaceGapsRenderer domSurfaceGapsRenderer;

        private ToolbarRendererComboBoxItem cbOrderBookLevel2ColoringType;
        private ToolBarRendererButtonItem btDomOptionsDotsRenderer;

        /// <summary>
        /// In milliseconds; used as both the first delay and the period of the timer.
        /// </summary>
        private const int TimerInterval = 100;
        public DomSurfaceTradesRenderer tradesOrderFlowRenderer;
        public DomSurfaceVolumeRenderer domSurfaceVolumeRenderer;
        private ToolBarRendererButtonItem domOptionButtonShowOrderBook;
        private ToolBarRendererButtonItem domOptionButtonAutocenter;
        private ToolBarRendererButtonItem domOptionButtonSwichInfoWindow;

        /// <summary>
        /// Starts as zero, which UpdateHistoryFromTime turns into default(DateTime) for
        /// HistoryFromTime.
        /// </summary>
        private TimeSpan historyDepth;

        #endregion

        /// <summary>
        /// Starts the timer when the type is first used, before any panel subscribes; with no
        /// subscribers, Tick?.Invoke does nothing.
        /// </summary>
        static DOMSurfacePanel()
        {
            timer = new Timer(OnTimer, null, TimerInterval, TimerInterval);
        }

        /// <summary>
        /// Runs on a thread-pool thread. System.Threading.Timer does not wait for a previous
        /// callback, so OnStart calls can overlap if the handlers take longer than 100 ms.
        /// </summary>
        private static void OnTimer(object state)
        {
            Tick?.Invoke();
        }

    }
}
