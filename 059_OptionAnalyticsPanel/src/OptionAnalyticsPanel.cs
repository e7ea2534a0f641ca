/*
 * Hosts an option analysis window for one underlying symbol: an option desk, an analyzer chart and
 * a volatility smile, with positions and orders panels attached as tabs in the bottom grid row.
 * Changing the symbol moves the quote subscriptions to the new symbol and queues a series load on
 * a buffered action processor. The series load fills the exchange combo and then queues a strike
 * load. The strike load keeps a window of strikes around the current price for the desk and the
 * smile. Quote events, position events and setting changes only raise flags; OnAsyncTimer acts on
 * them on the next tick, repaints ATM and highlights, and keeps looking up restored child panels
 * until they are found. Settings are built from the child renderers and child panels under group
 * names that the setter reads back by the same names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using global::OptionAnalyticsPanel.AdditionalScreens;
using global::OptionAnalyticsPanel.Business;
using global::OptionAnalyticsPanel.InnerRenderers;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Options;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Level1Bar;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using global::OptionAnalyticsPanel.Layout;

namespace OptionAnalyticsPanel;

// ReSharper disable once InconsistentNaming
public sealed class OptionAnalyticsPanel : Plugin, ILinkable, ICurrentSymbol
{
    /// <summary>
    /// Height multiplier for the desk row relative to the 100-unit grid base in InitGridStructure
    /// (2.3 gives a row of 230). It is also the fallback when a restored row ratio is NaN or zero.
    /// </summary>
    private const double OptionDeskPanelRatio = 2.3;
    /// <summary>
    /// Width multiplier for the first grid column (desk and smile) relative to the 100-unit base.
    /// It is also the fallback when a restored column ratio is NaN or zero.
    /// </summary>
    private const double AnalyticsPanelRatio = 1;
    private const string OptionDeskTabTitle = "Option desk";
    private const string Level1PanelTabTitle = "Level1 bar";
    private const int BottomPanelHeight = 250;
    /// <summary>
    /// Height of the tab strip in row 3; the attached positions and orders windows use a top margin
    /// of 22 so they sit just below it.
    /// </summary>
    private const int TabsHeaderHeight = 22;

    /// <summary>
    /// Registration descriptor the platform reads to list the panel in the Charts group. The window
    /// is kept as a persistent background tab.
    /// </summary>
    public static PluginInfo GetInfo()
    {
        return new PluginInfo
        {
            Name = "OptionAnalyticsPanel",
            Title = loc.key("Option analytics"),
            Group = PluginGroup.Charts,
            ShortName = "OptionAnalysis",
            SortIndex = 10,
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
            {
                BrowserUsageType = BrowserUsageType.PersistentBackgroundTab
            },
            CustomProperties = new Dictionary<string, object>
            {
                { "PanelOn2StrategyLevel", true }
            }
        };
    }

    /// <summary>
    /// Static, so every panel instance exposes the same three hotkey definitions through Hotkeys.
    /// </summary>
    private static readonly List<Hotkey> _hotkeys = new List<Hotkey>
    {
        OptionAnalyticsHotkey.ShowOptionDeskHotkey(),
        OptionAnalyticsHotkey.ShowAnalyzerHotkey(),
        OptionAnalyticsHotkey.ShowDeskWithAnalyzerHotkey()
    };

    public static List<Hotkey> Hotkeys => _hotkeys;
    /// <summary>
    /// Static, so the cache is shared by every panel instance. The CurrentSymbol setter stores the
    /// outgoing symbol's SettingsForSymbol here and reapplies a cached entry when a symbol is
    /// selected again.
    /// </summary>
    public static Dictionary<Symbol, IList<SettingItem>> SettingsForSymbolCache { get; set; } = new();

    /// <summary>
    /// Exposes only the close-confirmation flag as an application-wide setting. A new list is built
    /// on every get.
    /// </summary>
    public static IList<SettingItem> GeneralSettings
    {
        get
        {
            var result = new List<SettingItem>
            {
                new SettingItemBoolean("<ShowConfirmationOnClosePanel>", ShowConfirmationOnClosePanel)
                {
                    VisibilityMode = VisibilityMode.ExceptPlugins
                }
            };

            return result;
        }
        set
        {
            // The setter finds the item by name, so a list without it leaves the static flag
            // unchanged.
            var holder = new SettingsHolder(value);
            if (holder.TryGetValue("<ShowConfirmationOnClosePanel>", out var item))
                ShowConfirmationOnClosePanel = (bool)item.Value;
        }
    }

    /// <summary>
    /// Static, so UseCloseConfirmation on any instance reads and writes the same flag for all
    /// panels.
    /// </summary>
    private static bool ShowConfirmationOnClosePanel { get; set; }

    private OptionAnalyticsProcessor _processor;
    private PaperRequestManager _requestsManager;
    private Symbol _currentSymbol;
    /// <summary>
    /// Starts as NaN so the first valid price always compares unequal in OnAsyncTimer and reaches
    /// UpdateAtm. LoadStrikes resets it to NaN and OnThemeChanged sets it to -1, and both force the
    /// same re-push.
    /// </summary>
    private double _prevPrice = double.NaN;
    private PanelsLayoutSettings _modeSelector;

    /// <summary>
    /// Incremented on each timer tick; desk highlights are refreshed when it passes 1, which is
    /// every second tick.
    /// </summary>
    private int _nearestStrikesCheckCounter;
    /// <summary>
    /// Midpoint of the first and last strike of the list most recently passed to FilterStrikes.
    /// GetPreferredPrice returns it only when the symbol has no bid, ask, last or previous close.
    /// </summary>
    private double _middleStrikePrice;
    /// <summary>
    /// Lowest and highest strike prices across all series of the last strike load (with
    /// _maxStrike). They are sent to the analyzer as the chart's strike range.
    /// </summary>
    private double _minStrike;
    private double _maxStrike;

    /// <summary>
    /// True while LoadSeries runs. UpdateSelectedStrikes returns early while it is set, so
    /// selection events raised by the series reset do not queue strike loads; LoadSeries calls
    /// UpdateSelectedStrikes itself once the flag is cleared.
    /// </summary>
    private bool _isLoadingSeries;
    /// <summary>
    /// Set by quote events and by analytics setting changes. OnAsyncTimer clears it and refreshes
    /// both charts once, so a burst of quotes costs one redraw per tick.
    /// </summary>
    private bool _chartNeedsUpdate;
    /// <summary>
    /// Set by a symbol change, by desk strikes being added and by position changes on the current
    /// underlier. OnAsyncTimer consumes it with a single UpdatePositions call.
    /// </summary>
    private bool _symbolUpdatePending;
    /// <summary>
    /// Set when smile strikes are added. It is passed to the smile's UpdateChartData on the next
    /// chart refresh and then cleared.
    /// </summary>
    private bool _symbolTradingSchedule;

    private string _processingText;

    /// <summary>
    /// Queue that runs the series and strike loads pushed by OnCurrentSymbolChanged and
    /// UpdateSelectedStrikes. It is started in Initialize and stopped in Dispose.
    /// </summary>
    private ActionBufferedProcessor _systemBufferedProcessor;
    /// <summary>
    /// Token source for the current series load. Replaced, and the old one cancelled, on each
    /// symbol change.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;
    /// <summary>
    /// Token source for the current strike load. It is cancelled by every new strike request and by
    /// every symbol change, so a stale load stops at its next token check.
    /// </summary>
    private CancellationTokenSource _strikesCancellationTokenSource;

    private PriceModel _inputPriceModel;

    /// <summary>
    /// Each set is pushed to the desk and the processor when they exist. Initialize sets the model
    /// before the desk is created and then hands it to the desk explicitly.
    /// </summary>
    private PriceModel PricingModel
    {
        get => _inputPriceModel;
        set
        {
            _inputPriceModel = value;
            if (_optionDeskRenderer != null)
                _optionDeskRenderer.PricingModel = value;
            if (_processor != null)
                _processor.PricingModel = value;
        }
    }

    /// <summary>
    /// The setter saves the per-symbol settings of the outgoing symbol, moves the quote
    /// subscriptions, syncs the toolbar picker, applies the connection's strike limit, restores
    /// cached per-symbol settings, updates the Level1 bar and the processor, and queues a new
    /// series load. The positions refresh is left to the next timer tick.
    /// </summary>
    public override Symbol CurrentSymbol
    {
        get => _currentSymbol;
        set
        {
            // Assigning the same symbol again does nothing, so an echo from the toolbar picker or
            // linking does not reload series.
            if (_currentSymbol == value)
                return;
            if (_currentSymbol != null)
                SettingsForSymbolCache[_currentSymbol] = SettingsForSymbol;

            // Must run before the field is replaced, because UnSubscribeSymbol detaches from
            // whatever CurrentSymbol still holds.
            UnSubscribeSymbol();

            _currentSymbol = value;

            SubscribeSymbol();

            // The picker is written only when it differs, so a change that came from the picker is
            // not written back to it.
            if (_topToolBarSymbolsItem != null && _topToolBarSymbolsItem.CurrentSymbol != value)
                _topToolBarSymbolsItem.CurrentSymbol = value;

            if (_currentSymbol != null)
            {
                // The strikes-to-display limit comes from the rules manager for the new symbol's
                // connection. It caps both the desk and the smile.
                var strikesCnt = Core.Instance.RulesManager.GetIntValue(ControlItem.StrikesToDisplay, _currentSymbol.ConnectionId);
                if (_optionDeskRenderer != null && _currentSymbol != null)
                    _optionDeskRenderer.LimitStrikesCount(strikesCnt);
                if (_smileRenderer != null && _currentSymbol != null)
                    _smileRenderer.ValidateStrikesCount(strikesCnt);

                // The cached list holds only the Analytics group with the interest rate (see
                // SettingsForSymbol), and it is applied through the full Settings setter.
                if (SettingsForSymbolCache.TryGetValue(_currentSymbol, out var settings) && settings != null)
                    Settings = settings;
            }

            if (_level1Manager != null) _level1Manager.Symbol = value;
            if (_processor != null) _processor.ActiveSymbol = value;
            // Asks the processor for the paper requests of the new symbol before the series reload
            // starts.
            _processor?.NewPaperRequests();
            OnCurrentSymbolChanged();

            // Positions on the desk are refreshed on the next timer tick rather than inside the
            // setter.
            _symbolUpdatePending = true;
        }
    }

    /// <summary>
    /// Backed by the toolbar account picker: it reads null before CreateToolBar has run, and the
    /// setter is ignored until then.
    /// </summary>
    public override Account CurrentAccount
    {
        get => _topToolBarAccountsItem?.SelectedAccount;
        set
        {
            if (_topToolBarAccountsItem == null)
                return;
            _topToolBarAccountsItem.SelectedAccount = value;
        }
    }

    private double _inputInterestRate2;

    /// <summary>
    /// Kept in percent for the settings UI, but the desk, processor and chart data receive it as a
    /// fraction (5 becomes 0.05). Each set marks the charts dirty.
    /// </summary>
    private double InterestRatePercent
    {
        get => _inputInterestRate2;
        set
        {
            _inputInterestRate2 = value;
            if (_optionDeskRenderer != null)
                _optionDeskRenderer.InterestRatePercent = value / 100d;
            if (_processor != null)
                _processor.InterestRatePercent = value / 100d;
            _chartNeedsUpdate = true;
        }
    }

    private OptionPriceType _ivInputPrice;

    /// <summary>
    /// Chooses which option price (mid, ask, last or bid) implied volatility is computed from. Each
    /// set reaches the desk and processor when they exist and marks the charts dirty.
    /// </summary>
    private OptionPriceType IVCalculationPrice
    {
        get => _ivInputPrice;
        set
        {
            _ivInputPrice = value;
            if (_optionDeskRenderer != null)
                _optionDeskRenderer.IVCalculationPrice = value;
            if (_processor != null)
                _processor.IVCalculationPrice = value;

            _chartNeedsUpdate = true;
        }
    }

    private ToolBarRendererSymbolItem _topToolBarSymbolsItem;
    private ToolBarRendererAccountItem _topToolBarAccountsItem;
    private ToolbarRendererComboBoxItem _expirationsCombo;
    private ToolBarRendererButtonItem _currentToolRenderer;
    private ToolBarRendererLabelItem _statusText;
    // ReSharper disable once InconsistentNaming
    private ToolBarRenderer _TopToolBar;

    private Level1BarManager _level1Manager;

    /// <summary>
    /// Needs _level1Manager, which CreateToolBar creates. A visibility change alters the top margin
    /// used by every panel, so the layout is rerun through Window.Invoke.
    /// </summary>
    private bool Level1panelVisible
    {
        get => _level1Manager.Visible;
        set
        {
            _level1Manager.Visible = value;
            Window.Invoke(OnLayoutUpdated);
        }
    }

    private GroupPanelTabsRenderer _tabsRenderer;

    /// <summary>
    /// Reads and writes the static flag, so changing it on one panel changes it for every panel.
    /// </summary>
    public override bool UseCloseConfirmation
    {
        get => ShowConfirmationOnClosePanel;
        set => ShowConfirmationOnClosePanel = value;
    }

    private VerticalOptionDesk _optionDeskRenderer;
    private AnalyticsRenderer _analyticsRenderer;
    private VolatilitySmileRenderer _smileRenderer;
    private IPlugin _ordersPanelManager;
    private OptionAnalyticsPositionsPanel _positionsPanel;
    private IList<SettingItem> _settingsToSetAfterPositionPanelCreation;
    private IList<SettingItem> _settingsToSetAfterOrdersPanelCreation;
    private INativeControl _dragControl;
    private INativeControl _dragControlVert;
    private INativeControl _dragControl2;
    private NativeMenuItem _rolloverMenuItem;
    private IList<OptionSerie> _exchangeSerieses;

    protected override ToolBarRenderer TopToolBar => _TopToolBar;

    /// <summary>
    /// Holds which of the desk, analyzer and smile are visible and where. Its PositionChanged event
    /// drives OnModeChanged.
    /// </summary>
    internal PanelsLayoutSettings ModeSelector
    {
        get => _modeSelector;
        private set => _modeSelector = value;
    }

    /// <summary>
    /// Mirrors the text into the toolbar status label and marks the toolbar background for repaint.
    /// Before the toolbar exists only the field is stored.
    /// </summary>
    public string ProcessingText
    {
        get => _processingText;
        set
        {
            _processingText = value;
            if (_statusText != null)
            {
                _statusText.Text = value;
                _TopToolBar?.BGisDirty();
            }
        }
    }

    /// <summary>
    /// ID of an existing orders panel to adopt instead of opening a new one. Loaded from settings;
    /// cleared once OpenPanelsForPreviewIds attaches that panel.
    /// </summary>
    private string OrdersPanelRestoreId { get; set; }

    /// <summary>
    /// ID of an existing positions panel to adopt instead of creating a new one. Used the same way
    /// as OrdersPanelRestoreId.
    /// </summary>
    private string PositionsPanelRestoreId { get; set; }

    public OptionAnalyticsPanel()
    {
        _middleStrikePrice = 0;
        _nearestStrikesCheckCounter = 0;
    }

    /// <summary>
    /// Any added, modified, removed or reselected paper request recalculates the analyzer chart at
    /// once instead of waiting for the timer.
    /// </summary>
    private void OnRequestChanged(PaperModifyRequest _)
    {
        _analyticsRenderer.UpdateChartData(true, true);
    }

    private void OnModeChanged()
    {
        // Layout work is sent through Window.Invoke, because PositionChanged can be raised by the
        // popup opened from the toolbar button.
        Window.Invoke(OnModeChangedInternal);
    }

    /// <summary>
    /// Both the desk and the smile route their series selection events here, so either one reloads
    /// strikes for both.
    /// </summary>
    private void OptionDeskRendererOnOnSelectedSeriesChanged()
    {
        UpdateSelectedStrikes();
    }

    /// <summary>
    /// Both the desk and the smile route their strikes-count events here. Strikes are filtered per
    /// renderer count, so a count change needs a reload.
    /// </summary>
    private void OptionDeskRendererOnOnStrikesCountChanged()
    {
        UpdateSelectedStrikes();
    }

    private void _optionDeskRenderer_OnDoDragDrop(object[] draggedObjects)
    {
        DoDragDrop(draggedObjects);
    }

    private void _topToolBarSymbolsItem_OnDoDragDrop(object[] draggedObjects)
    {
        DoDragDrop(draggedObjects);
    }

    /// <summary>
    /// Acts only once the plugin is PostInitialized or all plugins are loaded. It then picks the
    /// first symbol with options when none is set, a default account, and the processor's first
    /// client.
    /// </summary>
    public override void Populate(PluginParameters args = null)
    {
        base.Populate(args);

        if (PluginState != PluginState.PostInitialized && PluginState != PluginState.AllPluginsLoaded)
            return;

        // set the current symbol the first instrument in the list
        if (CurrentSymbol == null)
            CurrentSymbol = Core.Instance.Symbols.FirstOrDefault(IsCorrectSymbol);

        // set the current account
        if (CurrentAccount == null)
            _topToolBarAccountsItem.SelectedAccount = CurrentSymbol?.GetDefaultAccount(null) ?? Core.Instance.Accounts.FirstOrDefault();

        // set the current client
        _processor?.SetFirstClient();
    }

    /// <summary>
    /// Rejects option contracts and symbols without available options. Null is accepted so that
    /// clearing the picker clears the panel.
    /// </summary>
    private static bool IsCorrectSymbol(Symbol symbol)
    {
        if (symbol == null)
            return true;

        if (symbol.SymbolType == SymbolType.Options)
            return false;

        if (symbol.AvailableOptions == AvailableDerivatives.None)
            return false;

        return true;
    }

    /// <summary>
    /// Detaches every handler attached in Initialize, CreateToolBar and the child-panel creators,
    /// then disposes the renderers. UnSubscribeSymbol runs while CurrentSymbol is still set so it
    /// can reach the same symbols.
    /// </summary>
    public override void Dispose()
    {
        Core.Instance.PositionAdded -= Core_PositionAdded;
        // The same handler serves both PositionAdded and PositionRemoved, so it is removed from
        // both.
        Core.Instance.PositionRemoved -= Core_PositionAdded;
        // Stops the queue first so no load starts against renderers that are about to be disposed.
        _systemBufferedProcessor.Stop();

        _strikesCancellationTokenSource?.Cancel();
        UnSubscribeSymbol();
        if (_optionDeskRenderer != null)
        {
            _optionDeskRenderer.CellContextMenuReady -= ShowContextMenu;
            _optionDeskRenderer.HeaderContextMenuReady -= ShowHeaderContextMenu;
            _optionDeskRenderer.SelectedSeriesChanged -= OptionDeskRendererOnOnSelectedSeriesChanged;
            _optionDeskRenderer.StrikesCountChanged -= OptionDeskRendererOnOnStrikesCountChanged;
            _optionDeskRenderer.DragDropStarted -= _optionDeskRenderer_OnDoDragDrop;
            _optionDeskRenderer.SymbolSelected -= OnSymbolSelected;
            _optionDeskRenderer.Dispose();
        }

        if (_smileRenderer != null)
        {
            _smileRenderer.OnSelectedSeriesChanged -= OptionDeskRendererOnOnSelectedSeriesChanged;
            _smileRenderer.OnStrikesCountChanged -= OptionDeskRendererOnOnStrikesCountChanged;
            _smileRenderer.Dispose();
        }

        if (_analyticsRenderer != null)
        {
            _analyticsRenderer.RequestChartCalculationsData -= AnalyticsRendererOnRequestChartCalculationsData;
            _analyticsRenderer.Dispose();
        }

        if (_topToolBarSymbolsItem != null)
        {
            _topToolBarSymbolsItem.ValueChanged -= _topToolBarSymbolsItem_ValueChanged;
            _topToolBarSymbolsItem.OnDoDragDrop -= _topToolBarSymbolsItem_OnDoDragDrop;
        }

        _level1Manager?.Dispose();

        if (_positionsPanel != null)
        {
            _positionsPanel.OnTitleChanged -= UpdateTabTitle;
            _positionsPanel.PositionsTable.HeaderContextMenuReady -= ShowHeaderContextMenu;
        }

        _tabsRenderer?.Dispose();
        _TopToolBar?.Dispose();

        if (_ordersPanelManager != null)
        {
            ((Plugin)_ordersPanelManager).OnTitleChanged -= UpdateTabTitle;
        }

        base.Dispose();
    }

    /// <summary>
    /// Lays out the toolbar at the top, the Level1 bar below it, the visible renderers at their
    /// ModeSelector positions, and the tab strip plus child panel windows in row 3. Exceptions are
    /// logged instead of thrown, so a failed layout pass does not break the calling event.
    /// </summary>
    protected override void OnLayoutUpdated()
    {
        base.OnLayoutUpdated();

        try
        {
            // The toolbar takes 30 px when shown; the Level1 bar's height is added under it only
            // while the bar is visible.
            var topToolBarHeight = ShowToolBar ? 30 : 0;

            var level1PanelHeight = _level1Manager.Visible ? _level1Manager.PanelHeight : 0;

            var margin = NonClientMargin.AddTop(topToolBarHeight + level1PanelHeight);
            margin.Bottom = 274;

            if (CaptionRenderer != null)
                CaptionRenderer.Layout.ColumnSpan = 5;

            // The splitter between columns 0 and 2 matters only with two or more panels; the one
            // at column 3 only when all panels are shown.
            if (_dragControlVert != null) _dragControlVert.Layout.Visible = _modeSelector.ActivePanelsCount >= 2;

            if (_dragControl2 != null) _dragControl2.Layout.Visible = _modeSelector.IsAllPanelsActive;

            // toolbar
            if (_TopToolBar != null)
            {
                _TopToolBar.Layout.Margin = NonClientMargin;
                _TopToolBar.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                _TopToolBar.Layout.Height = topToolBarHeight;
                _TopToolBar.Layout.ColumnSpan = 5;
            }

            // Places the Level1 bar directly under the toolbar: its top is the non-client top plus
            // the toolbar height, with 3 px side margins across all five columns.
            _level1Manager?.OnLayoutUpdated(new NativeThickness(3, NonClientMargin.AddTop(topToolBarHeight).Top, 3, 0), 5, level1PanelHeight);

            // Renderers are laid out only while visible; hidden ones keep their last layout.
            if (_optionDeskRenderer != null && _modeSelector.IsOptionsDeskVisible)
                _optionDeskRenderer.ApplyLayout(_modeSelector.OptionsDeskPosition);
            if (_analyticsRenderer != null && _modeSelector.IsAnalyzerVisible)
                _analyticsRenderer.AddControl(_modeSelector.AnalyzerPosition);
            if (_smileRenderer != null && _modeSelector.IsVolatitilySmileVisible)
                _smileRenderer.ApplyLayout(_modeSelector.VolatitilySmilePosition);
            // tab renderer
            if (_tabsRenderer != null)
            {
                margin = NonClientMargin.AddTop(topToolBarHeight + level1PanelHeight);
                margin.Bottom = BottomPanelHeight;
                _tabsRenderer.Layout.Margin = new NativeThickness(3, 3, 3, 0);
                _tabsRenderer.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                _tabsRenderer.Layout.Height = TabsHeaderHeight;
                _tabsRenderer.Layout.ColumnSpan = 5;
                _tabsRenderer.Layout.Row = 3;
            }

            // plugin panels
            if (_positionsPanel != null &&
                _positionsPanel.Window != null &&
                _positionsPanel.Window.Layout != null)
            {
                // The top margin of 22 equals TabsHeaderHeight, so the panel window sits just
                // under the tab strip in the same row.
                _positionsPanel.Window.Layout.Margin = new NativeThickness(3, 22, 3, 3);
                _positionsPanel.Window.Layout.ColumnSpan = 5;
                _positionsPanel.Window.Layout.Row = 3;
            }

            if (_ordersPanelManager != null &&
                _ordersPanelManager.Window != null &&
                _ordersPanelManager.Window.Layout != null)
            {
                _ordersPanelManager.Window.Layout.Margin = new NativeThickness(3, 22, 3, 3);
                _ordersPanelManager.Window.Layout.ColumnSpan = 5;
                _ordersPanelManager.Window.Layout.Row = 3;
            }
        }
        catch (Exception e)
        {
            Core.Instance.Loggers.Log(e);
        }
    }

    /// <summary>
    /// Twice the unit width by three unit heights.
    /// </summary>
    public override Size DefaultSize => new Size(UnitSize.Width * 2, UnitSize.Height * 3);

    /// <summary>
    /// Localizes the child renderers and toolbar texts. _rolloverMenuItem is dereferenced without a
    /// check, so this runs only after Initialize has created it.
    /// </summary>
    public override void Localize()
    {
        base.Localize();

        _level1Manager?.Localize();
        _optionDeskRenderer?.Localize();
        _analyticsRenderer?.Localize();
        _smileRenderer?.Localize();

        if (_currentToolRenderer != null)
            _currentToolRenderer.Text = loc._("Currently selected:").ToUpper();
        // The rollover item's caption is set here because the item is created outside the normal
        // localization path in Initialize.
        _rolloverMenuItem.Text = loc._("Rollover");
    }

    /// <summary>
    /// Gathers settings from the base plugin, the Level1 bar, ModeSelector, analytics parameters,
    /// the child renderers and the child panels. Each group name here is the key that the setter
    /// reads back, so the two must stay in step.
    /// </summary>
    public override IList<SettingItem> Settings
    {
        get
        {
            var settings = base.Settings;

            // The number passed in each item constructor sets its sort position among the
            // settings.
            settings.Add(new SettingItemBoolean("<ShowLevel1Panel>", Level1panelVisible, 50) { Text = loc._("Show Level1 bar") });

            settings.Add(new SettingItemBoolean("<ShowConfirmationOnClosePanel>", UseCloseConfirmation, 60) { Text = loc._("Show Confirmation on Close Panel") });

            if (ModeSelector != null)
                settings.AddRange(ModeSelector.Settings);

            // The "<IntristRate>" key is also read by SettingsForSymbol and by the setter through
            // the Analytics path.
            var analyticsSettings = new List<SettingItem>
            {
                new SettingItemDouble("<IntristRate>", InterestRatePercent)
                {
                    Increment = 0.01,
                    Minimum = 0,
                    DecimalPlaces = 2,
                    Text = loc._("Interest rate in %")
                },

                new SettingItemSelectorLocalized("<IVCalculationPrice>", new SelectItem(string.Empty, (int)IVCalculationPrice), new List<SelectItem>
                {
                    new SelectItem(loc._("Bid/Ask Mid-Point"), (int)OptionPriceType.MidPoint),
                    new SelectItem(loc._("Ask"), (int)OptionPriceType.Ask),
                    new SelectItem(loc._("Last"), (int)OptionPriceType.Last),
                    new SelectItem(loc._("Bid"), (int)OptionPriceType.Bid)
                })
                {
                    Text = loc._("IV Calculation Price")
                },

                new SettingItemSelectorLocalized("<PricingModel>", new SelectItem(string.Empty, (int)PricingModel.Type), new List<SelectItem>
                {
                    new SelectItem(loc._("Black-Scholes"), (int)PriceModels.BlackScholesMerton),
                    new SelectItem(loc._("Binomial"), (int)PriceModels.Binomial)
                })
                {
                    Text = loc._("Pricing model")
                }
            };

            // If the positions panel is not attached yet, the settings cached from the last load
            // are written back so saving before attachment does not drop them. Errors from the
            // child panel are swallowed so the rest of the list is still returned.
            try
            {
                IList<SettingItem> positionSettings = new List<SettingItem>();
                if (_positionsPanel != null)
                    positionSettings = _positionsPanel.Settings;
                else if (_settingsToSetAfterPositionPanelCreation != null)
                    positionSettings = _settingsToSetAfterPositionPanelCreation;
                settings.Add(new SettingItemGroup("<Position settings>", positionSettings, 5) { VisibilityMode = VisibilityMode.ExceptPlugins });
            }
            catch { }

            // Same fallback as for positions: live orders-panel settings, else the cached ones,
            // else an empty group.
            try
            {
                IList<SettingItem> orderSettings = new List<SettingItem>();
                if (_ordersPanelManager != null)
                    orderSettings = ((ICustomizable)_ordersPanelManager).Settings;
                else if (_settingsToSetAfterOrdersPanelCreation != null)
                    orderSettings = _settingsToSetAfterOrdersPanelCreation;
                settings.Add(new SettingItemGroup("OptionAnalyticsOrdersPanel", orderSettings, 4) { VisibilityMode = VisibilityMode.ExceptPlugins });
            }
            catch { }

            settings.Add(new SettingItemGroup("Analytics", analyticsSettings, 10));
            settings.Add(new SettingItemGroup("OptionDesk", _optionDeskRenderer.Settings, 20));
            settings.Add(new SettingItemGroup("<Analyzer settings>", _analyticsRenderer.Settings));
            settings.Add(new SettingItemGroup("<Volatility smile settings>", _smileRenderer.Settings));
            settings.Add(new SettingItemGroup("Level1 bar", _level1Manager.Settings, 30));

            // A live orders panel's ID wins over a pending restore ID, so a saved workspace
            // re-adopts that same panel when restored.
            string ordersPanelRestoreId = null;

            if (_ordersPanelManager != null)
                ordersPanelRestoreId = _ordersPanelManager.ID;
            else if (!string.IsNullOrEmpty(OrdersPanelRestoreId))
                ordersPanelRestoreId = OrdersPanelRestoreId;
            settings.Add(new SettingItemString("Order panel restore ID", ordersPanelRestoreId) { VisibilityMode = VisibilityMode.ExceptPlugins });

            string positionsPanelRestoreId = null;

            if (_positionsPanel != null)
                positionsPanelRestoreId = _positionsPanel.ID;
            else if (!string.IsNullOrEmpty(PositionsPanelRestoreId))
                positionsPanelRestoreId = PositionsPanelRestoreId;
            settings.Add(new SettingItemString("Position panel restore ID", positionsPanelRestoreId) { VisibilityMode = VisibilityMode.ExceptPlugins });

            // Ratios let the setter rebuild the splitter positions. For example, a desk 460 px
            // tall over a row-3 size of 200 gives 2.3, and a desk twice as wide as the analyzer
            // gives 2. Failures only drop these two items.
            try
            {
                var gridDef = Window.GetGridStructure();
                if (gridDef != null)
                {
                    var rowRatio = (double)_optionDeskRenderer.Size.Height / gridDef.Rows[3].Size;
                    settings.Add(new SettingItemDouble("Option desk grid row ratio", rowRatio) { VisibilityMode = VisibilityMode.ExceptPlugins });
                }

                var columnRatio = (double)_optionDeskRenderer.Size.Width / _analyticsRenderer.Size.Width;
                settings.Add(new SettingItemDouble("Analyzer panel column ratio", columnRatio) { VisibilityMode = VisibilityMode.ExceptPlugins });
            }
            catch
            {
                // ignored
            }

            return settings;
        }
        // Applies the base settings first, then each child group found by name, then flags,
        // restore IDs, grid ratios and mode, and finally caches child-panel settings. Missing
        // items leave the current values as they are.
        set
        {
            base.Settings = value;
            if (value.GetItemByName("OptionDesk") is SettingItemGroup optionDeskItem)
                _optionDeskRenderer.Settings = optionDeskItem.Value as List<SettingItem>;

            if (value.GetItemByName("<Analyzer settings>") is SettingItemGroup analyzerItem)
                _analyticsRenderer.Settings = analyzerItem.Value as List<SettingItem>;

            if (value.GetItemByName("<Volatility smile settings>") is SettingItemGroup smileItem)
                _smileRenderer.Settings = smileItem.Value as List<SettingItem>;

            // This group appears only in lists produced by FilterSettingsForDublicate, so a
            // duplicated panel copies the source panel's paper requests.
            if (value.GetItemByName("SymbolPanel settings") is SettingItemGroup requestsItem)
                _requestsManager.Settings = requestsItem.Value as List<SettingItem>;

            if (value.GetItemByName("<ShowLevel1Panel>") is SettingItemBoolean level1SettingItem)
                Level1panelVisible = (bool)level1SettingItem.Value;

            if (value.GetItemByPath("Analytics", "<IntristRate>") is SettingItemDouble intristRateDoubleItem)
                InterestRatePercent = (double)intristRateDoubleItem.Value;

            if (value.GetItemByPath("Analytics", "<IVCalculationPrice>") is SettingItemSelectorLocalized ivCalculationPrice)
                IVCalculationPrice = (OptionPriceType)(int)((SelectItem)ivCalculationPrice.Value).Value;

            if (value.GetItemByPath("Analytics", "<PricingModel>") is SettingItemSelectorLocalized pricingModelItem)
                PricingModel = PriceModel.CreateModel((PriceModels)(int)((SelectItem)pricingModelItem.Value).Value);

            if (value.GetItemByName("Order panel restore ID") is SettingItemString ordersPanelRestore)
                OrdersPanelRestoreId = (string)ordersPanelRestore.Value;

            if (value.GetItemByName("Position panel restore ID") is SettingItemString positionsPanelRestore)
                PositionsPanelRestoreId = (string)positionsPanelRestore.Value;

            // The flag is applied only when the user changed it by hand, so loading a template or
            // workspace does not overwrite the shared static flag.
            var confirmationItem = value.GetItemByName("<ShowConfirmationOnClosePanel>");
            if (confirmationItem is SettingItemBoolean userConfirmation &&
                confirmationItem.ValueChangingReason == SettingItemValueChangingReason.Manually)
                UseCloseConfirmation = (bool)userConfirmation.Value;

            _optionDeskRenderer.Settings = value;
            try
            {
                // The grid is rebuilt only when both ratios are present. Any failure keeps the
                // current grid.
                if (value.GetItemByName("Analyzer panel column ratio") is SettingItemDouble columnRatioItem &&
                    value.GetItemByName("Option desk grid row ratio") is SettingItemDouble rowRatioItem)
                    InitGridStructure((double)rowRatioItem.Value, (double)columnRatioItem.Value);
            }
            catch { }

            // ModeSelector picks its own items out of the full list, because the getter added them
            // at top level.
            ModeSelector.Settings = value;

            if (value.GetItemByName("Level1 bar") is SettingItemGroup level1SettingsItem)
                if (level1SettingsItem.Value is IList<SettingItem> level1Settings)
                {
                    _level1Manager.Settings = level1Settings;
                    // The bar's settings can change its height, so the layout is rerun.
                    Window.Invoke(OnLayoutUpdated);
                }

            // Only stored here; CreatePositionPanel and CreateOrdersWindow apply these lists when
            // the panels are attached.
            if (value.GetItemByName("<Position settings>") is SettingItemGroup positionsPanelTemplate)
                if (positionsPanelTemplate.Value is IList<SettingItem> positionsSettings)
                    _settingsToSetAfterPositionPanelCreation = positionsSettings;

            if (value.GetItemByName("OptionAnalyticsOrdersPanel") is SettingItemGroup ordersPanelTemplate)
                if (ordersPanelTemplate.Value is IList<SettingItem> orderSettings)
                    _settingsToSetAfterOrdersPanelCreation = orderSettings;
        }
    }

    /// <summary>
    /// Narrows the per-symbol settings to the Analytics interest-rate item wrapped in its group, so
    /// the rate is the only value cached per symbol. Returns null when the base list has no such
    /// item.
    /// </summary>
    public override IList<SettingItem> SettingsForSymbol
    {
        get
        {
            var value = base.SettingsForSymbol.GetItemByPath("Analytics", "<IntristRate>");
            if (value != null)
                return new List<SettingItem> { new SettingItemGroup("Analytics", new List<SettingItem> { value }) };
            return null;
        }
    }

    /// <summary>
    /// Builds the settings for a duplicated panel. Paper requests are added so the copy keeps them,
    /// and the restore IDs are removed so the copy creates its own child panels instead of taking
    /// over this panel's ones.
    /// </summary>
    protected override IList<SettingItem> FilterSettingsForDublicate(IList<SettingItem> settings)
    {
        settings = base.FilterSettingsForDublicate(settings);
        settings.Add(new SettingItemGroup("SymbolPanel settings", _requestsManager.Settings));

        // SettingsHolder keys items by name, so the two removals drop top-level items only, and
        // removing an absent name does nothing.
        var holder = (Dictionary<string, SettingItem>)new SettingsHolder(settings);
        holder.Remove("Order panel restore ID");
        holder.Remove("Position panel restore ID");
        return holder.Values.ToList();
    }

    /// <summary>
    /// Wraps the groups named "Analytics", "OptionDesk" and "Level1 bar" in localized visual groups
    /// ordered 10, 20 and 30.
    /// </summary>
    public override void ProcessSettingsVisualGroups(IList<SettingItem> settings)
    {
        base.ProcessSettingsVisualGroups(settings);

        var analyticsGroup = new SettingItemVisualGroup(loc._("Analytics"), 10);
        settings.ApplyVisualGroup(analyticsGroup, "Analytics");

        var optionDeskGroup = new SettingItemVisualGroup(loc._("OptionDesk"), 20);
        settings.ApplyVisualGroup(optionDeskGroup, "OptionDesk");

        var level1Group = new SettingItemVisualGroup(loc._("Level1 bar"), 30);
        settings.ApplyVisualGroup(level1Group, "Level1 bar");
    }

    /// <summary>
    /// Only the desk toolbar layout is recalculated on resize; the grid handles panel sizes itself.
    /// </summary>
    protected override void Window_Resize(Size newSize)
    {
        MakeOwerflow();
    }

    /// <summary>
    /// Periodic driver: it syncs the Level1 font, ticks the renderers, repaints ATM when the price
    /// moves, refreshes highlights every second tick, redraws charts when flagged, and retries
    /// adopting restored child panels. Nothing runs while the symbol is a fake placeholder.
    /// </summary>
    public override void OnAsyncTimer()
    {
        base.OnAsyncTimer();

        if (_currentSymbol != null && _currentSymbol.State == BusinessObjectState.Fake)
            return;

        if (_level1Manager != null && _optionDeskRenderer != null)
        {
            // The Level1 bar copies the desk's font on each tick, so a font change on the desk
            // shows up there too.
            _level1Manager.DefaultFont = _optionDeskRenderer.DefaultFont;
            _level1Manager.OnTimerTick();
            _optionDeskRenderer?.OnTick();
        }
        // The smile gets the rate as a fraction, like everywhere else outside the settings UI.
        _smileRenderer?.Tick(PricingModel, IVCalculationPrice, InterestRatePercent / 100d);

        var price = GetPreferredPrice();
        // NaN in _prevPrice never compares equal, so the first valid price after a reset always
        // reaches UpdateAtm.
        if (IsPriceValid() && _prevPrice != price)
        {
            _optionDeskRenderer?.UpdateAtm(price);
            _prevPrice = price;
        }

        _nearestStrikesCheckCounter++;
        if (_nearestStrikesCheckCounter > 1)
        {
            _optionDeskRenderer?.UpdateHighlights();
            _nearestStrikesCheckCounter = 0;
        }

        // The flag is cleared before redrawing, so a quote arriving during the redraw schedules
        // another one.
        if (_chartNeedsUpdate)
        {
            _chartNeedsUpdate = false;
            _analyticsRenderer.UpdateChartData(false, false);
            _smileRenderer.UpdateChartData(_prevPrice, _symbolTradingSchedule);
            _symbolTradingSchedule = false;
        }

        MakeOwerflow();
        // Runs on every tick while a restore ID is still pending.
        OpenPanelsForPreviewIds();

        if (_symbolUpdatePending)
        {
            _symbolUpdatePending = false;
            _optionDeskRenderer?.UpdatePositions(CurrentSymbol);
        }
    }

    /// <summary>
    /// Setting _prevPrice to -1 makes the next tick's price differ, so ATM highlighting is
    /// repainted in the new theme colours.
    /// </summary>
    public override void OnThemeChanged()
    {
        base.OnThemeChanged();

        _prevPrice = -1;

        _level1Manager.OnThemeChanged();
        _optionDeskRenderer.OnThemeChanged();
        _analyticsRenderer.OnThemeChanged();
        _smileRenderer.OnThemeChanged();
    }

    /// <summary>
    /// The rollover entry is shown only when the current symbol allows rollover.
    /// </summary>
    protected override void ShowContextMenu(NativeContextMenu contextMenu)
    {
        if (contextMenu == null)
            return;
        _rolloverMenuItem.Visible = CurrentSymbol != null && CurrentSymbol.IsAllowedForRollover();

        base.ShowContextMenu(contextMenu);
    }

    /// <summary>
    /// Cancels any running strike load and queues a fresh one. Returns while series are loading
    /// because LoadSeries calls it at its end. The queued action reads the desk and smile
    /// selections when it runs, not when it is queued.
    /// </summary>
    private void UpdateSelectedStrikes()
    {
        _strikesCancellationTokenSource?.Cancel();
        if (_isLoadingSeries)
            return;

        _strikesCancellationTokenSource = new CancellationTokenSource();
        var token = _strikesCancellationTokenSource.Token;
        _systemBufferedProcessor.Push(() =>
        {
            _optionDeskRenderer.ClearAll();
            _smileRenderer.ClearAll();
            _optionDeskRenderer.State = OptionDeskState.Loading;
            _smileRenderer.State = OptionDeskState.Loading;
            LoadStrikes(CurrentSymbol, ((IOptionAnalyticsData)_optionDeskRenderer).SelectedSeries, _smileRenderer.SelectedSeries, token);
        });
    }

    /// <summary>
    /// Records the selected exchange before the reload clears the combo, so the same exchange is
    /// reselected when it still exists. Both renderers show Loading at once, both pending loads are
    /// cancelled, and series are loaded for the symbol's trading symbol when it has one.
    /// </summary>
    private void OnCurrentSymbolChanged()
    {
        var selectedExchangeId = _expirationsCombo.SelectedItem?.Value as string;
        _optionDeskRenderer.State = OptionDeskState.Loading;
        _smileRenderer.State = OptionDeskState.Loading;
        _cancellationTokenSource?.Cancel();
        _strikesCancellationTokenSource?.Cancel();
        _cancellationTokenSource = new CancellationTokenSource();
        var token = _cancellationTokenSource.Token;
        var symbol = CurrentSymbol;
        symbol = (symbol == null ? null : symbol.GetTradingSymbol()) ?? symbol;
        _systemBufferedProcessor.Push(() => LoadSeries(symbol, selectedExchangeId, token));
    }

    /// <summary>
    /// Clears both renderers and the combo, loads the series of the symbol, keeps the unexpired
    /// ones, and offers one combo entry per distinct exchange. The early returns inside try skip
    /// the final UpdateSelectedStrikes; after a caught exception it still runs.
    /// </summary>
    private void LoadSeries(Symbol symbol, string selectedExchangeId, CancellationToken token)
    {
        _isLoadingSeries = true;
        _optionDeskRenderer.ClearAll();
        ((IOptionAnalyticsData)_optionDeskRenderer).Series = null;
        _smileRenderer.ClearAll();
        _smileRenderer.Series = null;
        _expirationsCombo.Items.Clear();
        _expirationsCombo.Visible = false;
        ProcessingText = "Loading option series...";
        try
        {
            if (symbol == null || symbol.State == BusinessObjectState.Fake)
                return;

            if (token.IsCancellationRequested)
                return;

            var series = Core.Instance.GetOptionSeries(symbol);
            if (token.IsCancellationRequested)
                return;

            // Series expiring today are kept: the filter compares against today's UTC date at
            // midnight.
            series = series.Where(serie => serie.ExpirationDate >= Core.Instance.TimeUtils.DateTimeUtcNow.Date).ToList();
            _exchangeSerieses = series;
            // Series without an exchange are left out of the combo but stay in _exchangeSerieses.
            // Two series on exchange A and one on B give two entries.
            _expirationsCombo.Items = series
                .Select(serie => serie.Exchange)
                .Where(exchange => exchange != null)
                .Distinct()
                .Select(exchange => new ComboItem(exchange.ExchangeName, exchange.Id))
                .ToList();

            // Falls back to the first exchange when the previous one is not offered, and to null
            // when the list is empty.
            var selectedItem = _expirationsCombo.Items.FirstOrDefault(item => item.Value as string == selectedExchangeId) ?? _expirationsCombo.Items.FirstOrDefault();
            var sameSelection = selectedItem != null && _expirationsCombo.SelectedItem != null && (object)selectedItem.Value == (object)_expirationsCombo.SelectedItem.Value;
            _expirationsCombo.SelectedItem = selectedItem;
            // With one exchange or none the combo stays hidden, since there is nothing to choose.
            _expirationsCombo.Visible = _expirationsCombo.Items.Count > 1;
            // The handler is called directly when the selection holds the same value object as
            // before, or when there are no exchanges and none was selected before. The
            // non-short-circuit | still evaluates both sides.
            if ((selectedExchangeId == null && !_expirationsCombo.Items.Any()) | sameSelection)
                _expirationsCombo_ValueChanged();
        }
        catch (Exception e)
        {
            Core.Instance.Loggers.Log(e);
        }
        finally
        {
            ProcessingText = string.Empty;
            _isLoadingSeries = false;
        }

        UpdateSelectedStrikes();
    }

    /// <summary>
    /// Waits for a usable price, then loads strikes for each series selected in the desk or the
    /// smile. Each renderer gets the strikes inside its own count window, in ascending strike
    /// order. The overall strike range is recorded and both charts are refreshed. The cancellation
    /// token is checked between steps so a newer request takes over.
    /// </summary>
    private void LoadStrikes(Symbol symbol, IList<OptionSerie> deskSeries, IList<OptionSerie> smileSeries, CancellationToken token = default)
    {
        var loadedStrikes = new List<Symbol>();
        try
        {
            // With no real symbol the charts are still refreshed, so they show an empty state
            // instead of stale data.
            if (symbol == null || symbol.State == BusinessObjectState.Fake)
            {
                _analyticsRenderer?.UpdateChartData(true, true);
                _smileRenderer?.UpdateChartData(_prevPrice, true);
                return;
            }

            symbol = symbol.GetTradingSymbol() ?? symbol;
            var minStrike = double.MaxValue;
            var maxStrike = double.MinValue;
            if (token.IsCancellationRequested)
                return;

            // Polls for up to 15 seconds for any of bid, ask, last or previous close, so the
            // strike window centres on a real price. If none arrives, loading continues and
            // FilterStrikes falls back to the middle strike.
            SpinWait.SpinUntil(IsPriceValid, 15000);
            if (!IsPriceValid())
                Core.Instance.Loggers.Log($"Option analytics: no valid price for {symbol}, strikes are loaded without it", LoggingLevel.Trading);
            else
                Core.Instance.Loggers.Log($"Option analytics: {symbol} price {GetPreferredPrice()}", LoggingLevel.Trading);

            if (token.IsCancellationRequested)
                return;

            // The processor is refilled from scratch below, with desk series only.
            _processor.SelectedOptions.Clear();
            // Union lists a series selected in both renderers once, so its strikes are fetched
            // once.
            var allSeries = deskSeries.Union(smileSeries).ToList();
            for (int i = 0; i < allSeries.Count; i++)
            {
                var serie = allSeries[i];
                if (token.IsCancellationRequested)
                    return;

                ProcessingText = "Loading strikes for " + serie.VisualName + "...";
                var strikes = Core.Instance.GetStrikes(serie);
                // A series without strikes is skipped and does not affect the strike range.
                if (!strikes.Any())
                    continue;

                if (token.IsCancellationRequested)
                    return;

                if (deskSeries.Contains(serie))
                    _processor.SelectedOptions[serie] = strikes;

                // The range covers all strikes of every loaded series, not just the filtered
                // window. For strikes 80–120 and 90–130 the range becomes 80 to 130.
                minStrike = Math.Min(minStrike, strikes.Min(strike => strike.StrikePrice));
                maxStrike = Math.Max(maxStrike, strikes.Max(strike => strike.StrikePrice));

                var deskStrikes = FilterStrikes(strikes, ((IOptionAnalyticsData)_optionDeskRenderer).StrikesCount);
                var smileStrikes = FilterStrikes(strikes, _smileRenderer.StrikesCount);
                deskStrikes = deskStrikes.OrderBy(strike => strike.StrikePrice).ToList();
                smileStrikes = smileStrikes.OrderBy(strike => strike.StrikePrice).ToList();
                if (token.IsCancellationRequested)
                    return;

                ProcessingText = "Processing strikes for " + serie.VisualName + "...";
                // Rechecked against the live selection, since it may have changed since the load
                // was queued.
                if (((IOptionAnalyticsData)_optionDeskRenderer).SelectedSeries.Contains(serie))
                {
                    _optionDeskRenderer.AddStrikes(deskStrikes, serie, symbol);
                    _symbolUpdatePending = true;
                    loadedStrikes.AddRange(deskStrikes);
                }

                if (_smileRenderer.SelectedSeries.Contains(serie))
                {
                    _smileRenderer.AddStrikesForSeries(smileStrikes, serie, symbol);
                    _symbolTradingSchedule = true;
                }
            }

            // The sentinels stay at their extremes when no series had strikes; in that case the
            // previous range is kept.
            if (minStrike != double.MaxValue)
                _minStrike = minStrike;
            if (maxStrike != double.MinValue)
                _maxStrike = maxStrike;

            if (token.IsCancellationRequested)
                return;

            _analyticsRenderer?.UpdateChartData(true, true);
            _smileRenderer?.UpdateChartData(_prevPrice, true);
        }
        catch (Exception e)
        {
            Core.Instance.Loggers.Log(e);
        }
        finally
        {
            ProcessingText = null;
            var deskData = (IOptionAnalyticsData)_optionDeskRenderer;
            if (deskData.Series != null && deskData.Series.Count > 0)
                _optionDeskRenderer.State = deskData.SelectedSeries.Count > 0 ? OptionDeskState.Normal : OptionDeskState.NoSelectedData;
            else
                _optionDeskRenderer.State = OptionDeskState.NoData;

            if (_smileRenderer.Series != null && _smileRenderer.Series.Count > 0)
                _smileRenderer.State = _smileRenderer.SelectedSeries.Count > 0 ? OptionDeskState.Normal : OptionDeskState.NoSelectedData;
            else
                _smileRenderer.State = OptionDeskState.NoData;
        }

        // NaN forces the next timer tick to repaint ATM on the newly added strikes. This is
        // skipped by the early returns inside try.
        _prevPrice = double.NaN;
        OnStrikesLoaded(loadedStrikes, token);
    }

    private void OnStrikesLoaded(IList<Symbol> strikes, CancellationToken token)
    {
    }

    /// <summary>
    /// Returns the strikes whose price lies in a window of strikesCount/2 distinct strike prices on
    /// each side of the current price. Calls and puts with the same strike count as one step.
    /// int.MaxValue returns the whole list. Also updates _middleStrikePrice from the list's first
    /// and last elements, in the order given.
    /// </summary>
    private IList<Symbol> FilterStrikes(IList<Symbol> strikes, int strikesCount)
    {
        if (strikes == null || strikes.Count == 0)
            return strikes;

        _middleStrikePrice = (strikes[0].StrikePrice + strikes[strikes.Count - 1].StrikePrice) / 2d;
        if (strikesCount == int.MaxValue)
            return strikes;

        var price = GetPreferredPrice();
        Core.Instance.Loggers.Log($"Option analytics: filtering strikes for {_currentSymbol}, price {price}", LoggingLevel.Trading);
        // With no price at all (0), the midpoint of the first and last strikes stands in as the
        // centre.
        if (price == 0)
        {
            price = _middleStrikePrice;
            Core.Instance.Loggers.Log($"Option analytics: no price for {_currentSymbol}, middle strike used {price}", LoggingLevel.Trading);
        }

        var halfCount = strikesCount / 2;
        // Distinct strike prices in ascending order; priceIndex becomes the first of them above
        // the price and stays 0 if none is above.
        var groups = strikes.GroupBy(strike => strike.StrikePrice).OrderBy(group => group.Key).ToArray();
        var keys = new List<double>();
        var priceIndex = 0;
        for (int i = 0; i < groups.Length; i++)
        {
            if (groups[i].Key > price)
            {
                priceIndex = i;
                break;
            }
        }

        // Takes indexes from priceIndex - half up to, but not including, priceIndex + half. For
        // strikes 90, 95, 100, 105, 110, price 101 and count 4: half is 2, priceIndex is 3 (105),
        // and i runs 1..4, giving 95 to 110.
        for (int i = priceIndex - halfCount; i < priceIndex + halfCount; i++)
        {
            if (i > -1 && i < groups.Length)
                keys.Add(groups[i].Key);
        }

        var minKey = keys.Min();
        var maxKey = keys.Max();
        // Returns every strike, calls and puts alike, whose price falls between the lowest and
        // highest kept keys.
        return strikes.Where(strike => strike.StrikePrice >= minKey && strike.StrikePrice <= maxKey).ToList();
    }

    /// <summary>
    /// Builds the grid and splitters, the paper request manager and processor, the toolbar, the
    /// renderers and the buffered queue, in an order the later steps rely on. The processor exists
    /// before the desk, which takes it in its constructor. IVCalculationPrice is set after both
    /// exist so both receive Ask.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        // The grid is built first because the splitters and renderers are placed by its row and
        // column indexes.
        InitGridStructure(OptionDeskPanelRatio, AnalyticsPanelRatio);

        // Horizontal splitter in row 2, between the panels row and the tabs row; the vertical
        // splitters sit in columns 1 and 3 between the panel columns.
        _dragControl = Window.CreateSplitterControl(NativeSplitterType.Horizontal);
        _dragControl.Layout.Row = 2;
        _dragControl.Layout.ColumnSpan = 5;
        _dragControl.Layout.Margin = new NativeThickness(3, 0, 3, 0);

        _dragControlVert = Window.CreateSplitterControl(NativeSplitterType.Vertical);
        _dragControlVert.Layout.Row = 1;
        _dragControlVert.Layout.Column = 1;
        _dragControlVert.Layout.Margin = new NativeThickness(0, 0, 0, 0);

        _dragControl2 = Window.CreateSplitterControl(NativeSplitterType.Vertical);
        _dragControl2.Layout.Row = 1;
        _dragControl2.Layout.Column = 3;
        _dragControl2.Layout.Margin = new NativeThickness(0, 0, 0, 0);

        Window.WindowLoadedNative += Window_WindowLoadedNative;

        _requestsManager = new PaperRequestManager();
        _processor = new OptionAnalyticsProcessor(_requestsManager);
        _processor.OnRequestAdded += OnRequestChanged;
        _processor.OnRequestModified += OnRequestChanged;
        _processor.OnRequestRemoved += OnRequestChanged;
        _processor.OnSelectedChanged += OnRequestChanged;

        // Set before the desk exists, so only the field and processor take it here; the desk
        // receives it at creation below.
        PricingModel = PriceModel.CreateModel(PriceModels.BlackScholesMerton);

        // Creates _level1Manager and _tabsRenderer as well, which the lines at the end of this
        // method and OnLayoutUpdated use.
        CreateToolBar();

        ModeSelector = new PanelsLayoutSettings();
        ModeSelector.PositionChanged += OnModeChanged;

        _optionDeskRenderer = new VerticalOptionDesk(Window, _processor);
        _optionDeskRenderer.Initialize();
        _optionDeskRenderer.CellContextMenuReady += ShowContextMenu;
        _optionDeskRenderer.HeaderContextMenuReady += ShowHeaderContextMenu;
        _optionDeskRenderer.SelectedSeriesChanged += OptionDeskRendererOnOnSelectedSeriesChanged;
        _optionDeskRenderer.StrikesCountChanged += OptionDeskRendererOnOnStrikesCountChanged;
        _optionDeskRenderer.DragDropStarted += _optionDeskRenderer_OnDoDragDrop;
        _optionDeskRenderer.SymbolSelected += OnSymbolSelected;
        _optionDeskRenderer.PricingModel = PricingModel;

        _analyticsRenderer = new AnalyticsRenderer(Window);
        _analyticsRenderer.RequestChartCalculationsData += AnalyticsRendererOnRequestChartCalculationsData;
        _analyticsRenderer.Initialize();

        _smileRenderer = new VolatilitySmileRenderer(Window);
        // The analyzer and the smile ask the same handler for chart data, so both compute from the
        // same positions and parameters.
        _smileRenderer.RequestChartCalculationsData += AnalyticsRendererOnRequestChartCalculationsData;
        _smileRenderer.Initialize();
        _smileRenderer.OnSelectedSeriesChanged += OptionDeskRendererOnOnSelectedSeriesChanged;
        _smileRenderer.OnStrikesCountChanged += OptionDeskRendererOnOnStrikesCountChanged;

        ModeSelector.IsOptionsDeskVisible = true;
        _optionDeskRenderer.State = OptionDeskState.NoData;
        IVCalculationPrice = OptionPriceType.Ask;

        _systemBufferedProcessor = new ActionBufferedProcessor();
        _systemBufferedProcessor.Start();

        _rolloverMenuItem = new NativeMenuItem
        {
            ItemsInitizalizationFunc = OnRolloverMenuItemInitialized
        };
        _optionDeskRenderer.ContextMenuItems.Add(_rolloverMenuItem);

        // One handler covers both events, since adding or removing a position needs the same desk
        // refresh.
        Core.Instance.PositionAdded += Core_PositionAdded;
        Core.Instance.PositionRemoved += Core_PositionAdded;

        // Linking is limited to symbol and account, the two values this panel publishes and
        // accepts.
        RegisterService<LinkingPluginService>(service =>
        {
            service.AllowedScopes = new[] { LinkingScope.Symbol, LinkingScope.Account };
        });

        _level1Manager.OpenSettings = ShowLevel1Settings;
        _level1Manager.LayoutUpdateRequest = OnLevel1LayoutUpdateRequest;
    }

    /// <summary>
    /// Marks the desk positions for refresh when a position on an instrument whose underlier is the
    /// current symbol is added or removed. The refresh runs on the next timer tick.
    /// </summary>
    private void Core_PositionAdded(Position position)
    {
        if (position.Symbol.Underlier == CurrentSymbol)
            _symbolUpdatePending = true;
    }

    /// <summary>
    /// Symbols chosen on the desk are broadcast to linked panels in the symbol scope.
    /// </summary>
    private void OnSymbolSelected(Symbol symbol)
    {
        this.PublishLinking(LinkingScope.Symbol, symbol);
    }

    /// <summary>
    /// Adds, in order, the symbol picker (options excluded), the account picker, the exchange combo
    /// (hidden until there is more than one exchange), the status label and the right-aligned mode
    /// button. Also creates the Level1 bar and a tab strip whose tabs cannot be moved.
    /// </summary>
    private void CreateToolBar()
    {
        _TopToolBar = new ToolBarRenderer(Window.CreateRenderingControl("OptionAnalyticsToolBar"));
        _TopToolBar.Initialize();
        _TopToolBar.Padding = new NativeThickness(5, 5, 5, 0);

        _TopToolBar.AddItem(_topToolBarSymbolsItem = new ToolBarRendererSymbolItem
        {
            Filtration = new SymbolLookupViewControllerFiltration
            {
                FiltrationType = SymbolLookupViewControllerFiltrationType.Exclude,
                SymbolTypelist = new List<SymbolType> { SymbolType.Options }
            },
            ItemType = ToolBarRendererSymbolItemType.Full,
            Padding = 5
        });

        _TopToolBar.AddItem(_topToolBarAccountsItem = new ToolBarRendererAccountItem
        {
            Padding = 5
        });
        _topToolBarAccountsItem.ValueChanged += _topToolBarAccountsItem_ValueChanged;

        _TopToolBar.AddItem(_expirationsCombo = new ToolbarRendererComboBoxItem
        {
            Width = 120,
            Height = 20,
            TextCorrectionY = -2,
            Padding = 5,
            Visible = false
        });
        _expirationsCombo.ValueChanged += _expirationsCombo_ValueChanged;

        _TopToolBar.AddItem(_statusText = new ToolBarRendererLabelItem
        {
            Height = 16,
            HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Left,
            ForeColor = Color.FromArgb(50, 219, 135),
            Padding = 5
        });

        _TopToolBar.AddItem(_currentToolRenderer = new ToolBarRendererButtonItem
        {
            ContentType = ToolBarRendererButtonItemContentType.Text,
            Width = 95,
            Height = 20,
            Padding = 5,
            TextCorrectionY = -2,
            TextCorrectionX = -1,
            HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right
        });

        _topToolBarSymbolsItem.ValueChanged += _topToolBarSymbolsItem_ValueChanged;
        _topToolBarSymbolsItem.OnDoDragDrop += _topToolBarSymbolsItem_OnDoDragDrop;
        _currentToolRenderer.OnMouseClick += _btnSelectOptionDesk_OnMouseClick;

        _level1Manager = new Level1BarManager(Window);
        _level1Manager.Initialize();

        _tabsRenderer = new GroupPanelTabsRenderer(Window.CreateRenderingControl("OptionAnalyticsTabs"));
        _tabsRenderer.Initialize();
        _tabsRenderer.AllowMovingTabs = false;
    }

    /// <summary>
    /// Both quote and last-trade events on the symbol and on its trading symbol flag a chart
    /// refresh, so the charts follow whichever instrument is priced.
    /// </summary>
    private void SubscribeSymbol()
    {
        if (CurrentSymbol != null)
        {
            CurrentSymbol.NewQuote += CurrentSymbol_NewQuote;
            CurrentSymbol.NewLast += CurrentSymbol_NewQuote;

            var underlyingSymbol = CurrentSymbol.GetTradingSymbol();

            if (underlyingSymbol != null)
            {
                underlyingSymbol.NewQuote += CurrentSymbol_NewQuote;
                underlyingSymbol.NewLast += CurrentSymbol_NewQuote;
            }
        }
    }

    /// <summary>
    /// Must run while CurrentSymbol still refers to the old symbol, or these handlers stay attached
    /// to it.
    /// </summary>
    private void UnSubscribeSymbol()
    {
        if (CurrentSymbol != null)
        {
            CurrentSymbol.NewQuote -= CurrentSymbol_NewQuote;
            CurrentSymbol.NewLast -= CurrentSymbol_NewQuote;

            var underlyingSymbol = CurrentSymbol.GetTradingSymbol();

            if (underlyingSymbol != null)
            {
                underlyingSymbol.NewQuote -= CurrentSymbol_NewQuote;
                underlyingSymbol.NewLast -= CurrentSymbol_NewQuote;
            }
        }
    }

    /// <summary>
    /// Only raises the flag; OnAsyncTimer does the redraw.
    /// </summary>
    private void CurrentSymbol_NewQuote(Symbol symbol, MessageQuote quote)
    {
        _chartNeedsUpdate = true;
    }

    /// <summary>
    /// The tag holds the child plugin, which UpdateTabTitle and the click handler use to find the
    /// panel behind each tab.
    /// </summary>
    private ToolBarRendererGroupPanelItem CreateTab(string name, object tag, bool selected)
    {
        var newItem = new ToolBarRendererGroupPanelItem
        {
            Tag = tag,
            Text = name,
            IsSimulated = false,
            AllowClose = false,
            Selected = selected,
            AllowBurger = false
        };
        newItem.OnMouseClick += _tabsRenderer_OnMouseClick;
        return newItem;
    }

    /// <summary>
    /// Finds tabs by the plugin in their Tag and copies that plugin's current detailed title.
    /// </summary>
    private void UpdateTabTitle(Plugin plugin)
    {
        foreach (var tab in _tabsRenderer.Items)
        {
            var plug = tab.Tag as Plugin;
            if (plug != null && plugin.Equals(plug))
            {
                (tab as ToolBarRendererGroupPanelItem).Text = plug.TitleWithDetails;
            }
        }
    }

    /// <summary>
    /// Selects the clicked tab only and shows only the window of the plugin behind it, so one child
    /// panel is visible at a time.
    /// </summary>
    private void _tabsRenderer_OnMouseClick(ToolBarRendererBaseItem obj)
    {
        foreach (var item in _tabsRenderer.Items)
        {
            if (item is ToolBarRendererGroupPanelItem tabItem)
            {
                tabItem.Selected = item.Equals(obj);
                if (tabItem.Tag is Plugin plugin)
                    plugin.Window.Layout.Visible = tabItem.Selected;
            }
        }
    }

    /// <summary>
    /// Price precedence is bid, ask, last, previous close, then the middle strike, then 0; NaN and
    /// 0 both count as missing. With bid NaN and ask 101.5 the result is 101.5.
    /// </summary>
    private double GetPreferredPrice()
    {
        if (_currentSymbol == null)
            return 0;

        if (!_currentSymbol.Bid.IsNanOrDefault())
            return _currentSymbol.Bid;
        if (!_currentSymbol.Ask.IsNanOrDefault())
            return _currentSymbol.Ask;
        if (!_currentSymbol.Last.IsNanOrDefault())
            return _currentSymbol.Last;
        if (!_currentSymbol.PrevClose.IsNanOrDefault())
            return _currentSymbol.PrevClose;
        if (_middleStrikePrice != 0)
            return _middleStrikePrice;

        return 0;
    }

    private bool IsPriceValid()
    {
        if (_currentSymbol == null)
            return false;

        if (!_currentSymbol.Bid.IsNanOrDefault())
            return true;
        if (!_currentSymbol.Ask.IsNanOrDefault())
            return true;
        if (!_currentSymbol.Last.IsNanOrDefault())
            return true;
        if (!_currentSymbol.PrevClose.IsNanOrDefault())
            return true;

        return false;
    }

    /// <summary>
    /// An unsuitable symbol is refused and the picker is put back to the current symbol. Otherwise
    /// the symbol is applied, the account switches to that symbol's default, and the child panels
    /// are repopulated for it.
    /// </summary>
    private void _topToolBarSymbolsItem_ValueChanged()
    {
        var symbol = _topToolBarSymbolsItem.CurrentSymbol;

        if (!IsCorrectSymbol(symbol))
        {
            if (_topToolBarSymbolsItem != null && _topToolBarSymbolsItem.CurrentSymbol != CurrentSymbol)
                _topToolBarSymbolsItem.CurrentSymbol = CurrentSymbol;
            return;
        }

        CurrentSymbol = symbol;
        if (CurrentSymbol != null)
            CurrentAccount = CurrentSymbol.GetDefaultAccount(CurrentAccount);
        _ordersPanelManager?.Populate();
        if (_positionsPanel != null)
        {
            _positionsPanel.CurrentSymbol = symbol;
            _positionsPanel.Populate();
        }
        UpdateTitle();
    }

    /// <summary>
    /// Sends the new account to the processor and the positions panel, and publishes it to linked
    /// panels.
    /// </summary>
    private void _topToolBarAccountsItem_ValueChanged()
    {
        _processor.ActiveAccount = CurrentAccount;
        if (_positionsPanel != null) _positionsPanel.CurrentAccount = CurrentAccount;
        this.PublishLinking(LinkingScope.Account, CurrentAccount);
    }

    /// <summary>
    /// A null exchange (no combo selection) gives both renderers every unexpired series; otherwise
    /// only the series on the selected exchange.
    /// </summary>
    private void _expirationsCombo_ValueChanged()
    {
        string exchangeId = _expirationsCombo.SelectedItem?.Value as string;
        IList<OptionSerie> series = exchangeId == null
            ? _exchangeSerieses
            : _exchangeSerieses?.Where(x => x.Exchange?.Id == exchangeId).ToList();
        ((IOptionAnalyticsData)_optionDeskRenderer).Series = series;
        _smileRenderer.Series = series;
    }

    /// <summary>
    /// Recomputes the desk toolbar layout; called after resizes, mode changes and on every timer
    /// tick.
    /// </summary>
    private void MakeOwerflow()
    {
        _optionDeskRenderer?.UpdateToolbarLayout();
    }

    /// <summary>
    /// Runs once the native window has loaded, so the first layout uses real sizes.
    /// </summary>
    public void Window_WindowLoadedNative()
    {
        _optionDeskRenderer?.UpdateToolbarLayout();
        OnLayoutUpdated();
    }

    /// <summary>
    /// Builds the input for the analyzer and smile charts. It takes the selected paper requests
    /// plus every real position that CanAppendDataObject accepts, with the strike range, pricing
    /// model, IV price type and rate as a fraction. Returns null without a symbol.
    /// </summary>
    private ChartCalculationsData AnalyticsRendererOnRequestChartCalculationsData()
    {
        if (CurrentSymbol == null)
            return null;

        var requests = new List<PositionContainer>();
        for (int i = 0; i < _requestsManager.Requests.Count; i++)
        {
            if (_requestsManager.Requests[i].IsSelected)
                requests.Add(new PositionContainer(_requestsManager.Requests[i]));
        }

        foreach (var pos in Core.Instance.Positions.Where(CanAppendDataObject))
        {
            requests.Add(new PositionContainer(pos));
        }

        var result = new ChartCalculationsData
        {
            Underlier = CurrentSymbol,
            Positions = requests,
            MaxStrike = _maxStrike,
            MinStrike = _minStrike,
            PricingModel = PricingModel,
            IVCalculationPriceType = IVCalculationPrice,
            InterestRatePercent = InterestRatePercent / 100d
        };

        return result;
    }

    /// <summary>
    /// Rebuilds the window grid from a 100-unit base: row 1 (desk) is 100 × ratioY and column 0 is
    /// 100 × ratioX, truncated to int, so 2.35 gives 235. NaN or zero ratios fall back to the
    /// defaults.
    /// </summary>
    private void InitGridStructure(double panelsRatioY = OptionDeskPanelRatio, double panelsRatioX = AnalyticsPanelRatio)
    {
        if (panelsRatioY.IsNanOrDefault())
            panelsRatioY = OptionDeskPanelRatio;
        if (panelsRatioX.IsNanOrDefault())
            panelsRatioX = AnalyticsPanelRatio;
        var tabsHeight = 100;

        Window.ReinitializeGridStructure(new NativeGridDefinition
        {
            Rows = new List<NativeGridItemDefinitionDefinition>
            {
                new NativeGridItemDefinitionDefinition(true, tabsHeight), // toolbar
                new NativeGridItemDefinitionDefinition(false, (int)(tabsHeight * panelsRatioY)), // desk & summary
                new NativeGridItemDefinitionDefinition(true, tabsHeight), //positions & orders
                new NativeGridItemDefinitionDefinition(false, tabsHeight) //smile & charts
            },
            Columns = new List<NativeGridItemDefinitionDefinition>
            {
                new NativeGridItemDefinitionDefinition(false, (int)(tabsHeight * panelsRatioX)), //desk & smile
                new NativeGridItemDefinitionDefinition(true, tabsHeight), //splitter
                new NativeGridItemDefinitionDefinition(false, tabsHeight), // summary & charts
                new NativeGridItemDefinitionDefinition(true, tabsHeight), // splitter
                new NativeGridItemDefinitionDefinition(false, tabsHeight) //positions & orders
            }
        });
    }

    /// <summary>
    /// Child panels are requested once the plugin reaches PostInitialized. Each request is skipped
    /// when a restore ID points to an existing panel.
    /// </summary>
    protected override void OnPluginStateChanged()
    {
        base.OnPluginStateChanged();
        if (PluginState == PluginState.PostInitialized)
        {
            CreatePositionPanel();
            CreateOrdersWindow();
        }
    }

    /// <summary>
    /// When a workspace copy remaps plugin IDs, the restore IDs follow, so the copy adopts the
    /// copied child panels rather than the originals.
    /// </summary>
    public override void ReplaceGUID(Dictionary<string, string> guidMaps)
    {
        base.ReplaceGUID(guidMaps);

        if (!string.IsNullOrEmpty(OrdersPanelRestoreId) && guidMaps.TryGetValue(OrdersPanelRestoreId, out var replacedValue))
            OrdersPanelRestoreId = replacedValue;

        if (!string.IsNullOrEmpty(PositionsPanelRestoreId) && guidMaps.TryGetValue(PositionsPanelRestoreId, out var replacedValue2))
            PositionsPanelRestoreId = replacedValue2;
    }

    /// <summary>
    /// Child panels are listed first so they are saved with this panel's template.
    /// </summary>
    public override List<IPlugin> GetPanelsForSaveTemplate()
    {
        var result = new List<IPlugin>();
        if (_ordersPanelManager != null)
            result.Add(_ordersPanelManager);
        if (_positionsPanel != null)
            result.Add(_positionsPanel);
        result.AddRange(base.GetPanelsForSaveTemplate());
        return result;
    }

    /// <summary>
    /// Restore IDs are left out of layouts, since they identify specific panel instances.
    /// </summary>
    public override IList<SettingItem> SettingsToLayout
    {
        get
        {
            var baseSettingsHolder = (Dictionary<string, SettingItem>)new SettingsHolder(base.SettingsToLayout);

            baseSettingsHolder.Remove("Order panel restore ID");
            baseSettingsHolder.Remove("Position panel restore ID");

            return baseSettingsHolder.Values.ToList();
        }
    }

    /// <summary>
    /// While a restore ID is pending and this panel is past PostInitialized, asks the application
    /// for that plugin. When the plugin is found and past PostInitialized itself, the ID is cleared
    /// to stop further lookups and the panel is attached. Until then a lookup is sent on every
    /// timer tick.
    /// </summary>
    private void OpenPanelsForPreviewIds()
    {
        if (!string.IsNullOrEmpty(PositionsPanelRestoreId) && PluginState > PluginState.PostInitialized)
            Application.Instance.SendCommand(new ApplicationCommandGetPluginByID
            {
                ID = PositionsPanelRestoreId,
                CallerPlugin = this,
                CommandCallback = positionsPanel =>
                {
                    if (positionsPanel != null && ((Plugin)positionsPanel).PluginState > PluginState.PostInitialized)
                    {
                        PositionsPanelRestoreId = null;
                        CreatePositionPanel(positionsPanel);
                    }
                }
            });

        if (!string.IsNullOrEmpty(OrdersPanelRestoreId) && PluginState > PluginState.PostInitialized)
            Application.Instance.SendCommand(new ApplicationCommandGetPluginByID
            {
                ID = OrdersPanelRestoreId,
                CallerPlugin = this,
                CommandCallback = orderPanel =>
                {
                    if (orderPanel != null && ((Plugin)orderPanel).PluginState > PluginState.PostInitialized)
                    {
                        OrdersPanelRestoreId = null;
                        CreateOrdersWindow(orderPanel);
                    }
                }
            });
    }

    /// <summary>
    /// Opens a new orders panel far above the visible area (top -3000), limited to paper requests,
    /// synthetic positions and positions. The callback then attaches it. Nothing happens when a
    /// restore ID is set.
    /// </summary>
    private void CreateOrdersWindow()
    {
        if (string.IsNullOrEmpty(OrdersPanelRestoreId))
        {
            var createInitialInfo = new CreatePluginInitialInfo
            {
                Bounds = new Rectangle(100, -3000, 165, 200)
            };

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = "OptionAnalyticsOrdersPanel",
                CreatePluginInitialInfo = createInitialInfo,
                CommandCallback = orderPanel => { CreateOrdersWindow(orderPanel); },
                Parameters = new PluginParameters().Add("OADataTypes", new List<string> { "PaperRequest", "SyntheticPosition", "Position" })
            });
        }
    }

    /// <summary>
    /// Attaches an orders panel: filters its data to the current underlier, populates it, makes it
    /// a child window without chrome, and adds an unselected tab for it. The first tab in the strip
    /// is then selected. Cached settings are applied afterwards; errors are logged.
    /// </summary>
    private void CreateOrdersWindow(IPlugin ordersPanelUnder)
    {
        if (ordersPanelUnder == null)
        {
            Core.Instance.Loggers.Log(string.Concat("Plugin ", ordersPanelUnder?.Name, " is null for ", Title), LoggingLevel.Error);
            return;
        }

        try
        {
            _ordersPanelManager = ordersPanelUnder;
            ((Plugin)_ordersPanelManager).DataObjectFilter = CanAppendDataObject;
            _ordersPanelManager.Populate();
            var tabTitle = string.Empty;
            var btn = false;

            Window.Invoke(() =>
            {
                Application.Instance.SendCommand(new ApplicationCommandSetParent
                {
                    Plugin = _ordersPanelManager,
                    Parent = this
                });
                if (ordersPanelUnder is Plugin generalPlugin)
                {
                    generalPlugin.ControlBoxVisible = false;
                    generalPlugin.HeaderVisible = false;
                    generalPlugin.BorderVisible = false;
                    generalPlugin.OnTitleChanged += UpdateTabTitle;
                    tabTitle = generalPlugin.TitleWithDetails;
                }
                var _newItem = CreateTab(tabTitle, ordersPanelUnder, btn);
                _tabsRenderer.AddItem(_newItem);

                _tabsRenderer.BGisDirty();
                OnLayoutUpdated();
                _tabsRenderer_OnMouseClick(_tabsRenderer.Items[0]);
            });

            if (_settingsToSetAfterOrdersPanelCreation != null)
                ((ICustomizable)_ordersPanelManager).Settings = _settingsToSetAfterOrdersPanelCreation;
        }
        catch (Exception e)
        {
            Core.Instance.Loggers.Log(e);
        }
    }

    /// <summary>
    /// Same as CreateOrdersWindow for the positions panel, with no extra parameters.
    /// </summary>
    private void CreatePositionPanel()
    {
        if (string.IsNullOrEmpty(PositionsPanelRestoreId))
        {
            var createInitialInfo = new CreatePluginInitialInfo
            {
                Bounds = new Rectangle(100, -3000, 165, 200)
            };

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = "OptionAnalyticsPositionsPanel",
                CreatePluginInitialInfo = createInitialInfo,
                CommandCallback = positionsPanel => { CreatePositionPanel(positionsPanel); },
                Parameters = new PluginParameters()
            });
        }
    }

    /// <summary>
    /// Attaches a positions panel, shares the processor with it, and adds a tab created as
    /// selected. The panel must be an OptionAnalyticsPositionsPanel; otherwise the cast fails and
    /// the error is logged.
    /// </summary>
    private void CreatePositionPanel(IPlugin positionsPanelUnder)
    {
        if (positionsPanelUnder == null)
        {
            Core.Instance.Loggers.Log(string.Concat("Plugin ", positionsPanelUnder?.Name, " is null for ", Title), LoggingLevel.Error);
            return;
        }
        try
        {
            _positionsPanel = (OptionAnalyticsPositionsPanel)positionsPanelUnder;
            _positionsPanel.Processor = _processor;
            _positionsPanel.CurrentSymbol = CurrentSymbol;
            _positionsPanel.DataObjectFilter = CanAppendDataObject;
            _positionsPanel.Populate();
            _positionsPanel.PositionsTable.HeaderContextMenuReady += ShowHeaderContextMenu;
            var tabTitle = string.Empty;
            var btn = true;
            Window.Invoke(() =>
            {
                Application.Instance.SendCommand(new ApplicationCommandSetParent
                {
                    Plugin = _positionsPanel, // the plugin to set the parent to
                    Parent = this // the plugin to become the parent
                });
                if (positionsPanelUnder is Plugin generalPlugin)
                {
                    generalPlugin.ControlBoxVisible = false;
                    generalPlugin.HeaderVisible = false;
                    generalPlugin.BorderVisible = false;
                    generalPlugin.OnTitleChanged += UpdateTabTitle;
                    tabTitle = generalPlugin.TitleWithDetails;
                }
                var _newItem = CreateTab(tabTitle, positionsPanelUnder, btn);
                _tabsRenderer.AddItem(_newItem);

                _tabsRenderer.BGisDirty();
                OnLayoutUpdated();
            });

            if (_settingsToSetAfterPositionPanelCreation != null)
                _positionsPanel.Settings = _settingsToSetAfterPositionPanelCreation;
        }
        catch (Exception e)
        {
            Core.Instance.Loggers.Log(e);
        }
    }

    /// <summary>
    /// Accepts trading objects on the current trading symbol itself or on instruments whose
    /// underlier is that symbol. For an underlying future, the future's own positions and the
    /// options on it pass; anything else is rejected.
    /// </summary>
    private bool CanAppendDataObject(object data)
    {
        var position = data as TradingObject;
        if (position == null)
            return false;

        var currentSymbol = CurrentSymbol?.GetTradingSymbol() ?? CurrentSymbol;
        if (currentSymbol == null)
            return false;

        if (position.Symbol == null)
            return false;

        if (currentSymbol.Equals(position.Symbol))
            return true;

        if (position.Symbol.Underlier == null)
            return false;

        if (currentSymbol.Equals(position.Symbol.Underlier))
            return true;

        return false;
    }

    /// <summary>
    /// Linking state and its change event are delegated to the service registered in Initialize.
    /// </summary>
    public LinkingState LinkingState => GetService<LinkingPluginService>().LinkingState;

    public event EventHandler<LinkingEntityEventArgs> LinkingStateChanged
    {
        add => GetService<LinkingPluginService>().LinkingStateChanged += value;
        remove => GetService<LinkingPluginService>().LinkingStateChanged -= value;
    }

    /// <summary>
    /// Adds ICurrentSymbol to the base drop types, so objects carrying a symbol can be dropped onto
    /// the panel.
    /// </summary>
    protected override List<Type> DragDropSupportedTypes
    {
        get
        {
            var result = base.DragDropSupportedTypes;
            result.Add(typeof(ICurrentSymbol));
            return result;
        }
    }

    /// <summary>
    /// Visibility is applied before layout, because OnLayoutUpdated lays out only visible
    /// renderers.
    /// </summary>
    private void OnModeChangedInternal()
    {
        _optionDeskRenderer.Visible = _modeSelector.IsOptionsDeskVisible;
        _analyticsRenderer.Visible = _modeSelector.IsAnalyzerVisible;
        _smileRenderer.Visible = _modeSelector.IsVolatitilySmileVisible;
        OnLayoutUpdated();
        MakeOwerflow();
    }

    /// <summary>
    /// Lists each rollover target with its expiration date. The current symbol is shown disabled,
    /// and choosing an entry rolls the current symbol into that target. Returns null when Core
    /// returns no list.
    /// </summary>
    private List<NativeMenuItem> OnRolloverMenuItemInitialized()
    {
        var rollovers = Core.Instance.GetSymbolsForRollover(CurrentSymbol);
        return rollovers?.Select(rollover => new NativeMenuItem
        {
            Text = $"{rollover.Name} [{rollover.ExpirationDate:d}]",
            Enabled = !rollover.Equals(CurrentSymbol),
            Action = _ => { Rollover(new RolloverParameters { SymbolsMap = new Dictionary<Symbol, Symbol> { [CurrentSymbol] = rollover } }, CancellationToken.None); }
        }).ToList();
    }

    private void ShowLevel1Settings()
    {
        ShowPanelSettings("Level1 bar");
    }

    /// <summary>
    /// The Level1 bar asks for a relayout through Window.Invoke, like every other layout change
    /// here.
    /// </summary>
    private void OnLevel1LayoutUpdateRequest()
    {
        Window.Invoke(OnLayoutUpdated);
    }

    /// <summary>
    /// Opens the layout popup just below the mode button, shifted 80 px left, and passes the same
    /// _modeSelector instance this panel listens to.
    /// </summary>
    private void _btnSelectOptionDesk_OnMouseClick(ToolBarRendererBaseItem obj)
    {
        var pos = ((Renderer)_TopToolBar).PointToScreen(_currentToolRenderer.ClientRectangle.Location.X, _currentToolRenderer.ClientRectangle.Location.Y);
        var parameters = new Point(pos.X - 80, pos.Y + _currentToolRenderer.ClientRectangle.Height);

        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = "ODDockView",
            Parameters = new PluginParameters("modeSelector", _modeSelector)
                .Add("locationPanel", parameters)
        });
    }

    /// <summary>
    /// Position overload used as the filter for the positions and orders panels; it applies the
    /// same rule as the object version.
    /// </summary>
    private bool CanAppendDataObject(Position data)
    {
        return CanAppendDataObject((object)data);
    }
}
