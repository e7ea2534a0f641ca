/*
 * Builds the chart panel's runtime parts when the plugin starts: a chart rendering control, two
 * vertical splitters, a top toolbar of buttons and combo boxes, a sidebar, a volume-analysis bar,
 * a data exporter and a data-latency observer. Initialize connects chart events, platform events
 * and toolbar clicks to handler methods in other parts of this partial class, so later user
 * actions reach the panel through those handlers. The order of steps matters: the formatted value
 * provider must exist before the chart, the chart before the objects built from it, and the symbol
 * control before it joins the toolbar. ChartFactory, InitializeSymbolLookup and
 * DefaultExportFileName are virtual, so a derived panel can supply its own chart, symbol control
 * or export name.
 */
using ChartPanel.Export;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.SymbolsMapping;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.LadderView;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.FormatProviders;

namespace ChartPanel;

public partial class ChartPanel : Plugin, IGetOrderParameters, IIndicatorSupportedPlugin, IAggregationSupportedPlugin, IDrawingToolSupportedPlugin, ISymbolsMappingDependency, ILinkable, ILinkingArgumentProvider, ILinkingArgumentHandler, ISupportGlobalRefreshAndReloadHistory
{
    public override void Initialize()
    {
        // The base plugin setup runs before any of this panel's own controls are created.
        base.Initialize();

        AllowDataExport = true;

        NormalizeSplitterPositions(4d, 2d);

        // The second splitter is created first and placed in layout column 3, and the first goes
        // in column 1; the toolbar later spans 7 columns while the chart spans only one.
        secondPanelSeparator = Window.CreateSplitterControl(NativeSplitterType.Vertical);
        secondPanelSeparator.Layout.Column = 3;

        firstPanelSeparator = Window.CreateSplitterControl(NativeSplitterType.Vertical);
        firstPanelSeparator.Layout.Column = 1;

        // The provider must be assigned before ChartFactory runs, because the default factory
        // passes this property into the Chart constructor.
        FormattedValueProvider = new FormattedValueProvider();
        chart = ChartFactory();
        chart.ContextMenuReady += Chart_ContextMenuOpening;
        chart.ClipboardTextReady += Chart_CopyClusterProfileToClipboard;
        chart.Model.ModelItemChanged += Model_ModelItemChanged;
        chart.MouseTradingEnabledChanged += UpdateMouseTradingButton;
        chart.barSelectorRenderer.SelectedBarChanged += BarSelectorRenderer_SelectedBarChanged;
        chart.PowerTradesRenderer.OnNewAreaAdded += TemplateSendPowerTradesAreaChanged;
        chart.PowerTradesRenderer.OnAreaSelected += ChartPowerTradesRenderer_OnAreaSelected;
        chart.PowerTradesRenderer.OnClearAll += ChartPowerTradesRendererOnOnClearAll;

        // Quick order entry starts hidden; EndofBarRenderer can be null, so it is hidden only when
        // present.
        chart.QuickOERenderer.Visible = false;
        if (chart.EndofBarRenderer != null)
        {
            chart.EndofBarRenderer.Visible = false;
        }
        chart.SendingSource = SendingSource;

        chart.Layout.ColumnSpan = 1;

        // Both commands take the chart, so they can only be built after ChartFactory has returned.
        showQuickOrderEntryCommand = new(chart);
        showEndOfBarChartCommand = new(chart);

        // This must run before symbolController is added to the toolbar further down, since that
        // field is assigned here.
        InitializeSymbolLookup();

        // The observer is active from creation, and each state change is forwarded to
        // DelayStateChanged.
        dataLatencyObserver = new() { IsActive = true };
        dataLatencyObserver.OnStateChanged += DelayStateChanged;


        CurrentHistoryAggregation = DefaultHistoryAggregation;

        // These two events belong to the platform-wide Core instance, not to this chart.
        Core.Instance.OnTradingStatusChanged += Core_TradingStatusChanged;
        Core.Instance.CustomAccountPropertiesProvider.ParametersChanged += UpdateMouseTradingButton;
        // Each chart request is routed to a handler by the assignments below; some handler names
        // differ from the event they serve (ShowToolbarRequested goes to
        // chartController_OnShowTimeSalesPanel), so follow these lines when tracing a request.
        chart.SettingsRequested += chartController_LeftPanelActionCalled;
        chart.VASettingsRequested += chartController_RightPanelActionCalled;
        chart.SymbolChangingRequested += symbolController_OnSymbolLookupClicked;
        chart.OnRangeChanged += SelectCurrentRange;
        chart.OnPowerTradesVisibilityChanged += chartController_OnShowPowerTradePanel;
        chart.AggregationChangingRequested += tfController_OnDataSelected;
        chart.ShowToolbarRequested += chartController_OnShowTimeSalesPanel;
        chart.ShowToolbarStatusRequested += chartController_OnShowTimeSalesPanelStatus;
        chart.ShowTimeSalesRequested += chartController_OnShowTimeSalesPanel1;
        chart.ShowTimeSalesStatusRequested += chartController_OnShowTimeSalesPanelStatus1;
        chart.ShowVAToolbarRequested += chartController_OnShowVaPanel;
        chart.ShowTradingToolbarRequested += chartController_OnShowOe;
        chart.ShowTradingToolbarStatusRequested += chartController_OnShowOeStatus;
        chart.ShowObjectsToolbarRequested += chartController_OnShowSidebar;
        chart.ShowObjectsToolbarStatusRequested += chartController_OnShowSidebarStatus;
        chart.ShowVAToolbarStatusRequested += chartController_OnShowToolBarStatus;
        chart.ExportScreenRequested += chartController_OnExportData;
        
        CustomPluginTitle = new ChartPanelTitles.HistoryAggregationPluginTitle(this);

        // The exporter is given the chart and the export file name, then initialized before the
        // sidebar and bars are built.
        chartDataExporter = new(chart, DefaultExportFileName);
        chartDataExporter.Initialize();

        // The sidebar manager receives the window, chart, plugin ID and this panel, and needs its
        // Initialize call before use.
        sidebarManager = new SidebarManager(Window, chart, ID, this);
        sidebarManager.Initialize();

        VolumeAnalisisBar = new VolumeAnalisisBar(Window, chart, this);
        VolumeAnalisisBar.Initialize();

        topToolBarRenderer = new ToolBarRenderer(Window.CreateRenderingControl(ChartPluginResources.ToolbarRendererMetaPackageResource));
        // The sidebar button's checked state is copied from showSideBar as it stands at this
        // moment.
        topToolBarRenderer.AddItem(showSideBarButton = new ToolBarRendererButtonItem
        {
            Width = 20,
            Height = 20,
            Mode = ToolBarRendererImageButtonItemMode.Transparent,
            Padding = 5,
            Checked = showSideBar,
            Glyph = ChartPluginResources.SidebarGlyph,
        });
        showSideBarButton.OnMouseClick += ShowHideSideBar_Click;
        topToolBarRenderer.AddItem(symbolController);
        symbolController.Padding = 5;

        // The timeframe control is a combo button whose clicks go to TfController_OnMouseClick.
        topToolBarRenderer.AddItem(tfController = new ToolBarRendererComboButtonItem
        {
            Width = 145,
            Height = 20,
            TextCorrectionY = -2,
            Padding = 5
        });
        tfController.OnMouseClick += TfController_OnMouseClick;

        // The range and style combo boxes report selections through ValueChanged rather than mouse
        // clicks.
        topToolBarRenderer.AddItem(rangeController = new ToolbarRendererComboBoxItem
        {
            Width = 95,
            Height = 20,
            TextCorrectionY = -2,
            Padding = 5
        });
        rangeController.ValueChanged += SelectHistoryRange;

        topToolBarRenderer.AddItem(styleController = new ToolbarRendererComboBoxItem
        {
            Width = 95,
            Height = 20,
            TextCorrectionY = -2,
            Padding = 5
        });
        styleController.ValueChanged += styleController_OnSelectItemChanged;
        topToolBarRenderer.AddItem(showVolAnalysisToolbarButton = new ToolBarRendererButtonItem
        {
            Width = 20,
            Height = 20,
            Mode = ToolBarRendererImageButtonItemMode.Transparent,
            Padding = 5,
            Glyph = ChartPluginResources.VolumeAnalysisGlyph,
            HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right
        });
        showVolAnalysisToolbarButton.OnMouseClick += chartController_OnShowVaPanel1;
        topToolBarRenderer.AddItem(separatorItem1 = new ToolBarRendererSeparatorItem
        {
            HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right,
            Size = 20,
            Padding = 5,
            StartCoord = 5,
        });
        topToolBarRenderer.AddItem(eventTradingButtonViewController = new ToolBarRendererButtonItem
        {
            Width = 20,
            Height = 20,
            Mode = ToolBarRendererImageButtonItemMode.Transparent,
            Padding = 5,
            Glyph = ChartPluginResources.EventTradingGlyph,
            HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right
        });
        eventTradingButtonViewController.OnMouseClick += EventTradingButton_Click;
        topToolBarRenderer.AddItem(mouseTradingButtonViewController = new ToolBarRendererButtonItem
        {
            Width = 20,
            Height = 20,
            Mode = ToolBarRendererImageButtonItemMode.Transparent,
            Padding = 5,
            Glyph = ChartPluginResources.ArrowGlyph,
            HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right
        });
        mouseTradingButtonViewController.OnMouseClick += newOrderButton_click;
        // The keyboard-trading button is inserted at the mouse-trading button's current index,
        // which places it just before that button; if the mouse button sits at index 6, the new
        // item takes 6 and the mouse button moves to 7.
        topToolBarRenderer.InsertItem(enabledKeyBoardTradingButtonItem = new ToolBarRendererButtonItem
        {
            Width = 20,
            Height = 20,
            Mode = ToolBarRendererImageButtonItemMode.Transparent,
            Padding = 5,
            Glyph = ChartPluginResources.GlobalSettingKeyBindingGlyph,
            HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right,
        }, topToolBarRenderer.Items.IndexOf(mouseTradingButtonViewController));
        enabledKeyBoardTradingButtonItem.OnMouseClick += EnableDisableKeyBoardTradingButton_Click;
        topToolBarRenderer.AddItem(quickOEButtonViewController = new ToolBarRendererButtonItem
        {
            Width = 20,
            Height = 20,
            Mode = ToolBarRendererImageButtonItemMode.Transparent,
            Padding = 5,
            Glyph = ChartPluginResources.QuickOrderGlyph,
            HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right
        });
        quickOEButtonViewController.OnMouseClick += ShowQuickOrderEntryChartCommand_Click;

        topToolBarRenderer.AddItem(endofbarButtonViewController = new ToolBarRendererButtonItem
        {
            Width = 20,
            Height = 20,
            Mode = ToolBarRendererImageButtonItemMode.Transparent,
            Padding = 5,
            Glyph = ChartPluginResources.EndOfBarGlyph,
            HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right
        });
        endofbarButtonViewController.OnMouseClick += ShowEndOfBarChartCommand_Click;
        // The end-of-bar button starts hidden, like the end-of-bar renderer above.
        endofbarButtonViewController.Visible = false;

        topToolBarRenderer.AddItem(separatorItem = new ToolBarRendererSeparatorItem
        {
            HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right,
            Size = 20,
            Padding = 5,
            StartCoord = 5
        });

        // The quick trading button starts unchecked; its click handler is attached after the
        // event-trading subscription below.
        topToolBarRenderer.AddItem(showQuickTradingToolbarButton = new ToolBarRendererButtonItem
        {
            Width = 20,
            Height = 20,
            Mode = ToolBarRendererImageButtonItemMode.Transparent,
            Padding = 5,
            Glyph = ChartPluginResources.DepthOfMarketGlyph,
            Checked = false,
            HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right
        });

        topToolBarRenderer.Layout.ColumnSpan = 7;

        // Changes in option strike availability from the event-trading renderer go to
        // WarnEmptyOptionStrikes.
        chart.EventTradingRenderer.StrikesAvailabilityStateChanged += WarnEmptyOptionStrikes;

        showQuickTradingToolbarButton.OnMouseClick += ActiveOrderExecutionButton_Click;

        // This is called once, after every toolbar item exists, so the handler can work with all
        // of them.
        Chart_ShowObjectsToolbarChanged();
        
        // The symbols-mapping service is registered with a null argument, while the linking
        // service gets the callback that supplies its allowed scopes.
        RegisterService<SymbolsMappingPluginService>(null);
        RegisterService<LinkingPluginService>(linkingPluginService_GetAllowedScopes);
    }

    private void DelayStateChanged()
    {
        // Latency is passed in whole milliseconds, or 0 when there is no delay; a 1.5 second delay
        // gives 1500, and the int cast drops fractions, so 12.7 ms becomes 12.
        UpdateDelayState(dataLatencyObserver.HasDataDelay ? (int)dataLatencyObserver.DataLatency.TotalMilliseconds : 0);
    }
    
    protected virtual string DefaultExportFileName => ChartPluginResources.DefaultSessionFileName;

    /// <summary>
    /// The chart gets its own rendering control from the chart resource package, this panel as
    /// owner, and the provider set in Initialize.
    /// </summary>
    protected virtual Chart ChartFactory() => new(Window.CreateRenderingControl(ChartPluginResources.ChartMetaPackageResource), this, FormattedValueProvider);
    
    protected virtual void InitializeSymbolLookup()
    {
        // The symbol item includes historical symbols and is owned by this panel; it reports value
        // changes and drag-drop starts to the handlers below.
        symbolController = new ToolBarRendererSymbolItem
        {
            AddHistoricaSymbols = true,
            Owner = this
        };
        symbolController.ValueChanged += SymbolController_ValueChanged;

        symbolController.OnDoDragDrop += SymbolController_OnDoDragDrop;
    }
}
