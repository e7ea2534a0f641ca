/*
 * Hosts a trading chart as a plugin panel and keeps it in step with its toolbar, an analysis tab,
 * time-and-sales and power-trades panels, and the linking service. A symbol change goes through
 * the CurrentSymbol setter, either to the toolbar symbol item or straight to
 * OnSymbolControllerValueChanged. That method saves the outgoing symbol's settings, publishes the
 * new symbol, sends it to the chart controller and sub-panels, and restores any cached settings
 * for it. Order requests and order parameters go to the analysis tab through InvokeMethod and
 * GetSharedPropertyValue. The static GeneralSettings property saves and loads the state that all
 * panels share: drawing-tool settings, power-trades presets, the close-confirmation flag and
 * global drawings.
 */
namespace ChartPanel
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Chart;
    using TradingPlatform.BusinessLayer.Native;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
    using TradingPlatform.PresentationLayer.Plugins.Renderers;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Controller;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model;
    using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
    using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models;
    using TradingPlatform.PresentationLayer.Plugins.Services.SymbolsMapping;
    using TradingPlatform.PresentationLayer.Plugins.Hotkeys.Custom;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View;
    using Scopes = TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
    using TradingPlatform.PresentationLayer.Renderers.LadderView;
    using TradingPlatform.PresentationLayer.Renderers.Chart;
    using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;
    using Point = System.Drawing.Point;
    using TimeZone = TradingPlatform.BusinessLayer.TimeZone;

    public partial class ChartPanel : Plugin, IGetOrderParameters, IIndicatorSupportedPlugin, IAggregationSupportedPlugin, IDrawingToolSupportedPlugin,
        ISymbolsMappingDependency, ILinkable, ILinkingArgumentProvider, ILinkingArgumentHandler, ISupportGlobalRefreshAndReloadHistory
    {
        private const double DefaultZoomBarSpacing = 4d;
        private const double DefaultZoomMaximumBarSpacing = 2d;
        private const int DefaultSortIndex = 0;
        private const int MaximumQuantityButtons = 2;

        private const int MaximumWidth = 4;
        private const int MinimumWidth = 5;

        protected SidebarManager sidebarManager;
        protected VolumeAnalisisBar VolumeAnalisisBar;
        protected ToolBarRenderer topToolBarRenderer;
        protected global::ChartPanel.Export.ChartDataGroupExporter chartDataExporter;

        protected Chart chart;

        ShowQuickOrderEntryChartCommand showQuickOrderEntryCommand;
        ShowEndOfBarChartCommand showEndOfBarChartCommand;

        private IFormattedValueProvider formattedValueProvider;

        private Symbol currentSymbol;
        private Account currentAccount;
        private bool enabledKeyBoardTrading;
        /// <summary>
        /// Controllers
        /// </summary>
        protected ToolBarRendererSymbolItem symbolController;
        protected ToolBarRendererComboButtonItem tfController;
        protected ToolbarRendererComboBoxItem rangeController;
        protected ToolbarRendererComboBoxItem styleController;

        protected ToolBarRendererButtonItem mouseTradingButtonViewController;
        protected ToolBarRendererButtonItem eventTradingButtonViewController;
        protected ToolBarRendererButtonItem enabledKeyBoardTradingButtonItem;
        protected ToolBarRendererButtonItem quickOEButtonViewController;
        protected ToolBarRendererButtonItem endofbarButtonViewController;
        protected ToolBarRendererButtonItem showQuickTradingToolbarButton;

        protected ToolBarRendererButtonItem showSideBarButton;

        protected ToolBarRendererSeparatorItem separatorItem;
        protected ToolBarRendererSeparatorItem separatorItem1;

        protected ToolBarRendererButtonItem showVolAnalysisToolbarButton;

        INativeControl controlHost;

        private INativeControl tsViewHost;

        #region Properties

        private HotkeyInformation hkTimeSales;

        private DataLatencyObserver dataLatencyObserver;

        private static CustomHotkeysContainer customHotkeysContainer;

        private static readonly List<Hotkey> hotkeys;

        private IPlugin auxiliaryPlugin;

        private IPlugin additionalPlugin;

        private TimeZone timeZone;

        /// <summary>
        /// Static, so every chart panel in the process shares one map from symbol to settings list,
        /// and one panel's switch can restore settings another panel stored.
        /// </summary>
        private static Dictionary<Symbol, IList<SettingItem>> settingsForSymbolCacheActive = new Dictionary<Symbol, IList<SettingItem>>();

        #region [SETTINGS]

        private bool skipNextSettingsApply;

        private const string qtyButtons = "QtyButtons";
        private const string quantity = "Quantity";
        private const string width = "Width";
        private const string isDefaultTemplateExists = "IsDefaultTemplateExists";
        private IPlugin _AnalysisTab;
        private IList<SettingItem> settingsForSymbol;
        private PluginParameters timeSalesParameters;
        private bool isResizing;
        private double fNZoomBarSpacing;

        protected virtual string OESendingSource => a.bj.쓀쓈();

        private string accountsGUIDString;

        private string stateString;

        public static IList<SettingItem> GeneralSettings
        {
            // Builds a new list on each read: three hidden setting groups and the drawings
            // currently saved from GlobalCache.
            get => new List<SettingItem>
            {
                new SettingItemGroup(a.bj.쓀쓛(), DrawingToolsRegistry.Settings, DefaultSortIndex)
                {
                    VisibilityMode = VisibilityMode.Hidden
                },
                new SettingItemGroup(a.bj.쓀쓸(), PowerTradesPresetSettingsProvider.Instance.Settings, DefaultSortIndex)
                {
                    VisibilityMode = VisibilityMode.Hidden
                },
                new SettingItemBoolean(a.bj.쓀쒄(),ShowConfirmationOnClosePanel, DefaultSortIndex)
                {
                    VisibilityMode = VisibilityMode.Hidden
                },
                GlobalCache
                    .SaveDrawings(GlobalCache.GetAll(null))
            };

            // Each key is looked up on its own, so a key missing from the incoming list leaves
            // that shared value as it was. The casts expect a List<SettingItem> or a bool and
            // throw if the stored value has another type.
            set
            {
                var settingsHolder = new SettingsHolder(value);
                if (settingsHolder.TryGetValue(a.bj.쓀쓛(), out var settingItem))
                {
                    DrawingToolsRegistry.Settings = (List<SettingItem>)settingItem.Value;
                }

                if (settingsHolder.TryGetValue(a.bj.쓀쓸(), out settingItem))
                {
                    PowerTradesPresetSettingsProvider.Instance.Settings =
                        (List<SettingItem>)settingItem.Value;
                }

                if (settingsHolder.TryGetValue(a.bj.쓀쒄(), out settingItem))
                {
                    ShowConfirmationOnClosePanel = (bool)settingItem.Value;
                }

                // Drawings are loaded before the pruning loop, so the loop also sees and removes
                // objects that were just loaded.
                GlobalCache
                    .LoadDrawings(settingsHolder);

                try
                {
                    // Removes every global object that is not IsMovableOnTop. An exception here is
                    // logged rather than rethrown, and the values assigned above stay in place.
                    foreach (var o in GlobalCache
                        .GetAll(null)
                        .Where(o => !o.IsMovableOnTop))
                    {
                        GlobalCache
                            .Remove(o)
                            ;
                    }
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }
        }

        #endregion [SETTINGS]

        #region [MINORS]

        /// <summary>
        /// Static description the host reads to register the panel: a Charts-group window with drag
        /// and drop enabled, a CefSharp browser, sort index 10 and two custom properties set to
        /// true.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            var windowParameters = NativeWindowParameters.Panel;
            windowParameters.AllowDrop = true;
            windowParameters.BrowserUsageType = BrowserUsageType.CefSharp;
            var pluginInfo = new PluginInfo
            {
                Name = a.bj.쓈(),
                Title = loc.key(a.bj.쓀쒓()),
                Group = PluginGroup.Charts,
                ShortName = a.bj.쓀쒦(),
                SortIndex = 10,
                WindowParameters = windowParameters,
                HelpURL = a.bj.쓀쓧(),
                CustomProperties = new Dictionary<string, object>
                {
                    {a.bj.쓀쓗(), true},
                    {a.bj.쓀쒷(), true}
                }
            };
            return pluginInfo;
        }

        /// <summary>
        /// Normally three units wide by two high. If two unit heights come to less than 420, it
        /// switches to four by three, e.g. unit height 200 gives 400 &lt; 420, so the size is
        /// 4×width by 600, while unit height 250 gives 500 and stays 3×width by 500.
        /// </summary>
        public override Size DefaultSize
        {
            get
            {
                var numberWidth = 3;
                var numberHeight = 2;
                if (UnitSize.Height * numberHeight < 420)
                {
                    numberWidth = 4;
                    numberHeight = 3;
                }
                return new Size(UnitSize.Width * numberWidth,
                                UnitSize.Height * numberHeight);
            }
        }
        /// <summary>
        /// Falls back to false when the chart or its trading-tools renderer is not there yet.
        /// </summary>
        private bool IsMouseTradingEnabled { get => chart?.TerceraChartTradingToolsRenderer?.MouseTradeEnabled ?? false; }
        private bool IsTradingAllowed { get => chart?.IsTradingAllowed ?? false; }
        protected IFormattedValueProvider FormattedValueProvider { get => formattedValueProvider; private set => formattedValueProvider = value; }

        #endregion

        #region ISymbolsMappingDependency

        /// <summary>
        /// With a toolbar symbol item present, assigning the same symbol returns early unless it is
        /// FUNDAMENTAL, and such symbols are always pushed again. Without the item, the change is
        /// applied directly through OnSymbolControllerValueChanged. UpdateTitle runs on both paths
        /// that do not return early.
        /// </summary>
        public override Symbol CurrentSymbol
        {
            get => currentSymbol;
            set
            {
                if (symbolController != null)
                {
                    if (symbolController.CurrentSymbol == value && symbolController.CurrentSymbol?.SymbolType != SymbolType.FUNDAMENTAL)
                    {
                        return;
                    }
                    symbolController.CurrentSymbol = value;
                }
                else
                {
                    OnSymbolControllerValueChanged(value);
                }
                UpdateTitle();
            }
        }

        protected virtual void OnSymbolControllerValueChanged(Symbol value)
        {
            // Must run before currentSymbol is overwritten, otherwise the outgoing settings would
            // be stored under the incoming symbol's key.
            if (CurrentSymbol is not null)
            {
                SettingsForSymbolCacheActive[CurrentSymbol] = SettingsForSymbol;
            }

            currentSymbol = value;
            this.PublishLinking(Scopes.LinkingScope.Symbol, CurrentSymbol);
            // Sends the symbol to the chart through its MVC controller, not by setting the model
            // directly, so the controller's symbol handling runs.
            chart.Controller.ExecuteCommand(
                new ChartMvcCommand(ModelDataType.Symbol),
                CurrentSymbol);
            if (_AnalysisTab is ICurrentSymbol cs)
            {
                // The analysis tab receives the new symbol value directly.
                cs.CurrentSymbol = value;
            }

            // Reads the account back from the analysis tab after it has taken the new symbol.
            // Going through the CurrentAccount setter also updates the chart model and publishes
            // account linking.
            if (_AnalysisTab is ICurrentAccount ca)
            {
                CurrentAccount = ca.CurrentAccount;
            }

            if (TimeSalesPanel is not null)
            {
                ((ICurrentSymbol)TimeSalesPanel).CurrentSymbol = currentSymbol;
            }

            if (PowerTradesPanel is not null)
            {
                ((ICurrentSymbol)PowerTradesPanel).CurrentSymbol = currentSymbol;
            }

            UpdateMouseTradingButton();

            try
            {
                // Restores settings cached earlier for the incoming symbol, if there are any. A
                // failure is logged so the symbol switch still completes.
                if (CurrentSymbol is not null && SettingsForSymbolCacheActive.TryGetValue(CurrentSymbol, out var currentSettings))
                {
                    Settings = currentSettings;
                }
            }
            catch (Exception e)
            {
                Core.Instance.Loggers.Log(e);
            }
        }

        #endregion ISymbolsMappingDependency

        private bool isDisposed;

        /// <summary>
        /// The getter falls back to the analysis tab's account when no account was set here. The
        /// setter updates the tab, then the chart model (so chart must already exist), then
        /// publishes the linking value.
        /// </summary>
        public override Account CurrentAccount
        {
            get => currentAccount ?? (_AnalysisTab as ICurrentAccount)?.CurrentAccount;
            set
            {
                currentAccount = value;
                if (_AnalysisTab is ICurrentAccount ca)
                {
                    ca.CurrentAccount = value;
                }

                chart.Model.Account = value;
                this.PublishLinking(Scopes.LinkingScope.Account, CurrentAccount);
            }
        }

        /// <summary>
        /// Reading is null-safe. Writing goes through a controller command and needs a chart.
        /// </summary>
        public HistoryAggregation CurrentHistoryAggregation
        {
            get => chart?.Model?.Aggregation;
            set => chart.Controller.ExecuteCommand(new ChartMvcCommand(ModelDataType.Period), value);
        }

        private bool isClosing;

        /// <summary>
        /// Keeps the flag, the chart, the toolbar button and the caption renderer in agreement. The
        /// chart and button are updated only if they exist, and then the caption is flagged through
        /// BGisDirty.
        /// </summary>
        public bool EnabledKeyBoardTrading
        {
            get => enabledKeyBoardTrading;
            set
            {
                enabledKeyBoardTrading = value;

                if (chart != null)
                {
                    chart.EnabledKeyBoardTrading = value;
                }

                if (enabledKeyBoardTradingButtonItem != null)
                {
                    enabledKeyBoardTradingButtonItem.Checked = value;
                }

                CaptionRenderer.IsKeyboardTrading = value;
                CaptionRenderer.BGisDirty();
            }
        }

        /// <summary>
        /// Assigning the current value does nothing. Otherwise sidebarManager must exist, and
        /// RefreshUI is queued through Window.Invoke.
        /// </summary>
        internal bool ShowSideBar
        {
            get => showSideBar;
            set
            {
                if (showSideBar == value)
                {
                    return;
                }

                showSideBar = value;
                if (showSideBarButton != null)
                {
                    showSideBarButton.Checked = ShowSideBar;
                }
                sidebarManager.IsVisible = value;
                Window.Invoke(RefreshUI);
            }
        }

        /// <summary>
        /// Unlike the sidebar toggle, which only refreshes, a change here re-runs Initialize
        /// through Window.Invoke.
        /// </summary>
        internal bool ShowToolBar
        {
            get => showToolBar;
            set
            {
                if (showToolBar == value)
                {
                    return;
                }

                showToolBar = value;
                if (topToolBarRenderer != null)
                {
                    topToolBarRenderer.Visible = showToolBar;
                }

                Window.Invoke(Initialize);
            }
        }

        private bool showVABar;


        /// <summary>
        /// A change here runs Restart through Window.Invoke, a heavier step than the sidebar's
        /// refresh.
        /// </summary>
        internal bool ShowVABar
        {
            get => showVABar;
            set
            {
                if (showVABar == value)
                {
                    return;
                }

                showVABar = value;
                if (VolumeAnalisisBar != null)
                {
                    VolumeAnalisisBar.Visible = showVABar;
                    showVolAnalysisToolbarButton.Checked = showVABar;
                }
                Window.Invoke(Restart);
            }
        }

        /// <summary>
        /// Uses 1 when there is no analysis tab or it returns null. The (int) cast unboxes, so the
        /// shared value must be a boxed int or the cast throws.
        /// </summary>
        protected OeAlignment OeAlignment => (OeAlignment)(int)(_AnalysisTab?.GetSharedPropertyValue(a.bj.쓀쓝()) ?? 1);

        #endregion Properties

        #region Methods

        #region [OES]

        /// <summary>
        /// Asks the analysis tab for parameters for the order type and stamps them with this
        /// panel's Title as sending source. Returns null when there is no tab or the result is
        /// another type.
        /// </summary>
        public PlaceOrderRequestParameters CurrentPlaceOrderParameters(OrderType orderType)
        {
            var placeOrderRequestParameters = _AnalysisTab?.InvokeMethod(a.bj.쓀쒙(), orderType) as PlaceOrderRequestParameters;
            if (placeOrderRequestParameters != null)
            {
                placeOrderRequestParameters.SendingSource = Title;
            }

            return placeOrderRequestParameters;
        }

        public string SendingSource => Title;

        /// <summary>
        /// Returns false when there is no analysis tab or the invoked method does not return a
        /// bool.
        /// </summary>
        public bool TryPlaceOrder(OrderRequestParameters requestParameters, Action onSuccessCallback = null)
        {
            return _AnalysisTab?.InvokeMethod(a.bj.쓀쓍(), requestParameters, onSuccessCallback) as bool? ??
                   false;
        }

        /// <summary>
        /// One-minute bars built from Last prices.
        /// </summary>
        protected virtual HistoryAggregation DefaultHistoryAggregation =>
            new HistoryAggregationTime(Period.MIN1, HistoryType.Last);

        #endregion [OES]

        /// <summary>
        /// Static, so setting UseCloseConfirmation on any panel changes it for all of them.
        /// GeneralSettings also saves and loads it.
        /// </summary>
        private static bool showConfirmationOnClosePanel;

        private bool isCurrentAccountExists;
        private string multichartTradingSource;

        private static bool ShowConfirmationOnClosePanel
        {
            get => showConfirmationOnClosePanel;
            set => showConfirmationOnClosePanel = value;
        }

        public override bool UseCloseConfirmation
        {
            get => ShowConfirmationOnClosePanel;
            set => ShowConfirmationOnClosePanel = value;
        }

        #endregion Methods

        /// <summary>
        /// Returns a new array on each read. Derived panels can override it to narrow or widen
        /// linking.
        /// </summary>
        protected virtual Scopes.LinkingScope[] AllowedLinkingScopes => new Scopes.LinkingScope[]
        {
            Scopes.LinkingScope.Symbol,
            Scopes.LinkingScope.Account,
            Scopes.LinkingScope.OrderParameters,
            new HistoryAggregationLinkingScope(),
            new HistoryRangeLinkingScope()
        };

        /// <summary>
        /// Returns the tab's shared parameters as they are, without setting SendingSource as the
        /// OrderType overload does.
        /// </summary>
        public PlaceOrderRequestParameters CurrentPlaceOrderParameters(OrderTypeBehavior orderTypeBehavior)
        {
            return _AnalysisTab?.GetSharedPropertyValue(a.bj.쓀쓞()) as PlaceOrderRequestParameters;
        }

        #region Chart Visual Trading

        /// <summary>
        /// Only ShowChartContextMenu is handled, and other operations fall through with no effect.
        /// The menu is built from a synthetic single left click at (-1, -1), then shown by opening
        /// a plugin that gets the menu and its position as parameters.
        /// </summary>
        public void ChartVisualTrading(IOrder parentOrder, ChartTradingOperation tradingOperation, ChartTradingOperationValues tradingOperationValues)
        {
            if (tradingOperation == ChartTradingOperation.ShowChartContextMenu)
            {
                var contextMenu = chart.GetContextMenu(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, -1, -1, 0), chart);
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin { Name = a.bj.쓀쓐(), Parameters = new PluginParameters(a.bj.쓛(), contextMenu).Add(a.bj.쓢쓯(), contextMenu.Position) });
            }
        }

        #endregion Chart Visual Trading
    }
}
