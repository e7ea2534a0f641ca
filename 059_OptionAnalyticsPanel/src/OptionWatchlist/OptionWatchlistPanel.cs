/*
 * Shows a watchlist of option paper requests in a grouped table with column totals, a toolbar,
 * context-menu commands and three configurable action-button columns. Symbols come in by
 * drag-and-drop or from a selection plugin. Each symbol becomes a PaperModifyRequest on the
 * buffered action queue and is handed to a WatchlistOptionAnalyticsProcessor, whose per-request
 * runtime rows back the table items. Initialize must run before anything else: it creates the
 * processor, toolbar, action buttons and menu items that the property setters, handlers and
 * Dispose later use without null checks. The LockWatchlist flag gates editing, drops and several
 * commands, while group-row buttons step quantities, run button actions on a strategy's synthetic,
 * or send a group's requests in side order.
 */
#nullable disable
using global::OptionAnalyticsPanel.AdditionalScreens;
using global::OptionAnalyticsPanel.Business;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Options;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins.WatchlistPanel;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using global::OptionAnalyticsPanel.Common;
using global::OptionAnalyticsPanel.Columns.AbstractTabularColumns;
using static global::OptionAnalyticsPanel.Business.OptionAnalyticsConstants;

namespace OptionAnalyticsPanel.OptionWatchlist;

/// <summary>
/// Extends OptionAnalyticsPositionsPanel by overriding its table setup, settings, drag-and-drop and
/// row and group-button hooks. The base class supplies PositionsTable, Processor, ColumnsIds and
/// the shared context-menu items that are reused and rearranged here.
/// </summary>
public class OptionWatchlistPanel : OptionAnalyticsPositionsPanel
{
    #region Columns
    /// <summary>
    /// These are indices into PositionsTable.columns, row cells and GroupRowCellsEditingInfo. They
    /// address the columns that InitializeTableColumns builds from an OptionAnalyticsPanelItem, so
    /// a change to that column layout has to be reflected here or totals, edits and buttons will
    /// hit the wrong cells.
    /// </summary>
    private const int COLUMN_SIDE = 7;
    private const int COLUMN_QUANTITY = 8;
    private const int COLUMN_DE = 10;
    private const int COLUMN_D = 11;
    private const int COLUMN_G = 12;
    private const int COLUMN_V = 13;
    private const int COLUMN_R = 14;
    private const int COLUMN_B = 16;
    private const int COLUMN_T = 17;
    private const int COLUMN_BLD = 20;
    private const int COLUMN_SLD = 21;
    private const int COLUMN_AVGBLD = 22;
    private const int COLUMN_AVGSLD = 23;
    private const int COLUMN_IMPLIED_VOLATILITY = 36;
    private const int COLUMN_PNL_COST = 37;
    private const int COLUMN_PNL_COST_PERCENT = 38;
    private const int COLUMN_NOTE = 39;
    /// <summary>
    /// The three action-button columns pair in order with entries 0, 1 and 2 of buttonAction.
    /// CreateButtons, InitializeRowEditingInfo, ButtonAction_ButtonColorChanged,
    /// UpdateActionButtonsState and PositionsTable_GetValueForGroupRowEditingInfo all rely on that
    /// pairing.
    /// </summary>
    private const int COLUMN_ACTION_BUTTONS_1 = 45;
    private const int COLUMN_ACTION_BUTTONS_2 = 46;
    private const int COLUMN_ACTION_BUTTONS_3 = 47;
    /// <summary>
    /// The subscribe, step and book columns only carry buttons on group rows.
    /// ProcessGroupRowButtonItemHandler turns their clicks into submissions or a quantity-step
    /// menu.
    /// </summary>
    private const int COLUMN_SUBSCRIBE = 48;
    private const int COLUMN_STEP = 50;
    private const int COLUMN_BOOK = 51;
    #endregion Columns

    #region Components
    /// <summary>
    /// Created in CreateComponent, then disposed and set to null in Dispose. The
    /// ShowWatchlistToolbar setter dereferences it without a check, so that setter may only run
    /// after CreateComponent.
    /// </summary>
    private ToolBarRenderer toolbarRenderer;

    private ToolBarRendererButtonItem tbrShowSettings;
    private ToolBarRendererButtonItem tbrSubscribeSymbols;
    /// <summary>
    /// Progress label whose text is only changed through the ProcessingText property.
    /// </summary>
    private ToolBarRendererLabelItem tbrProcessing;
    private ToolBarRendererButtonItem tbrCalculateUnderlying;
    private ToolBarRendererButtonItem tbrLock;
    private ToolBarRendererLabelItem tbrText;

    /// <summary>
    /// Created in CreateContextMenuItems. Localize sets their captions, and UpdateContextItemsState
    /// sets their enabled state and the lock caption.
    /// </summary>
    private NativeMenuItem subscribeWatchlistMenuItem;
    private NativeMenuItem lockWatchlistMenuItem;
    private NativeMenuItem analyseStrategyMenuItem;
    private NativeMenuItem subscribeStrategyMenuItem;

    /// <summary>
    /// Backing fields for ShowWatchlistToolbar, LockWatchlist and ProcessingText. Their setters
    /// also update the UI, so write through the properties.
    /// </summary>
    private bool showWatchlistToolbar;
    private bool lockWatchlist;
    private string processingText;
    #endregion Components

    #region Variables
    /// <summary>
    /// Cancelled and replaced by execMethodCancellationTokenResource on Populate, on the analyse
    /// command and in Dispose.
    /// </summary>
    private CancellationTokenSource cancellationTokenSource;
    /// <summary>
    /// Queue for the drop and selection work in OptionWatchlistPanel_OnDoDragDrop. Initialize
    /// starts it and Dispose stops it. Its QueueDepth decides when the progress text is cleared.
    /// </summary>
    private ActionBufferedProcessor actionBufferedProcessor;
    /// <summary>
    /// Holds exactly three entries (Buy, Sell, Custom), built in CreateButtons. The same array is
    /// passed into every OptionAnalyticsPanelItem this panel creates.
    /// </summary>
    private WatchlistPanelButtonAction[] buttonAction;
    /// <summary>
    /// The same instance as the base Processor, kept under its concrete type for the watchlist-only
    /// calls: GetRowForRequest, PlaceStrategy, StrategyGroupsByIDs and Settings.
    /// </summary>
    private WatchlistOptionAnalyticsProcessor watchlistProcessor;

    /// <summary>
    /// Pause in milliseconds between submitting the rows of a group. The submit loop only sleeps
    /// when the value is at least 10.
    /// </summary>
    private int placingOrdersDelay = 10;
    #endregion Variables

    #region Properties
    /// <summary>
    /// Registration data for the plugin host. AllowDrop lets the window accept the drops that
    /// OnDragDrop handles, and RestoreExactPanel is passed as a custom property.
    /// </summary>
    public static PluginInfo GetInfo()
    {
        var windowParameters = NativeWindowParameters.Panel;
        windowParameters.AllowDrop = true;
        windowParameters.BrowserUsageType = BrowserUsageType.DiskCache;
        return new PluginInfo
        {
            Name = "Option.Watchlist",
            Title = loc.key("Option watchlist"),
            Group = PluginGroup.Panels,
            ShortName = "Oswpan",
            SortIndex = 20,
            WindowParameters = windowParameters,
            CustomProperties = new Dictionary<string, object> { { "RestoreExactPanel", true } }
        };
    }

    /// <summary>
    /// Three layout units wide and one unit tall.
    /// </summary>
    public override Size DefaultSize => new(this.UnitSize.Width * 3, this.UnitSize.Height);

    /// <summary>
    /// Toggling it changes the toolbar's visibility and then runs OnLayoutUpdated through
    /// Window.Invoke, so the table's top margin moves by the 30 px toolbar height. If Window is
    /// null, the layout refresh is skipped.
    /// </summary>
    protected bool ShowWatchlistToolbar
    {
        get => this.showWatchlistToolbar;
        set
        {
            this.showWatchlistToolbar = value;
            this.toolbarRenderer.Visible = value;
            Window?.Invoke(OnLayoutUpdated);
        }
    }

    /// <summary>
    /// Is watchlist lock unlock
    /// </summary>
    public bool LockWatchlist
    {
        get => this.lockWatchlist;
        // The private setter is reached only from the toolbar lock button, the lock menu item and
        // the Settings setter. Locking turns off row and column reordering, sorting, filtering and
        // the header and group menus, and disables the subscribe and calculate buttons. tbrLock
        // mirrors the state. It dereferences the table and toolbar items, so it needs Initialize
        // to have run.
        private set
        {
            this.lockWatchlist = value;

            this.PositionsTable.AllowRowsReordering = !LockWatchlist;
            this.PositionsTable.LockSorting = LockWatchlist;
            this.PositionsTable.AllowColumnsReordering = !LockWatchlist;
            this.PositionsTable.AllowFilter = !LockWatchlist;
            this.PositionsTable.AllowGroupContextMenu = !LockWatchlist;
            this.PositionsTable.AllowHeaderContextMenu = !LockWatchlist;

            this.tbrSubscribeSymbols.Enabled = !LockWatchlist;
            this.tbrCalculateUnderlying.Enabled = !LockWatchlist;
            this.tbrLock.Checked = LockWatchlist;
        }
    }


    /// <summary>
    /// Disables the base class's position grouping for this panel.
    /// </summary>
    protected override bool ShowPositionGroup => false;

    /// <summary>
    /// Set from inside the queued drop work as well as from Populate. The null check lets it be
    /// assigned before CreateComponent builds the label, and BGisDirty asks the toolbar to repaint
    /// the new text.
    /// </summary>
    protected string ProcessingText
    {
        get => this.processingText;
        set
        {
            this.processingText = value;
            if (this.tbrProcessing != null)
            {
                this.tbrProcessing.Text = value;
                toolbarRenderer?.BGisDirty();
            }
        }
    }

    /// <summary>
    /// Placing orders delay if subscribe all symbols
    /// </summary>
    public int PlacingOrdersDelay { get => this.placingOrdersDelay; set => this.placingOrdersDelay = value; }

    #endregion Properties

    /// <summary>
    /// All setup happens in Initialize rather than here, because it needs the window and the base
    /// table.
    /// </summary>
    public OptionWatchlistPanel()
    {
    }

    public override void Initialize()
    {
        // Assigned before base.Initialize, so both are already in place for anything the base does
        // while it initializes. OnDataObject lets only Position objects through the filter.
        this.ColumnsIds = new OptionTableColumnIds();
        DataObjectFilter = OnDataObject;
        base.Initialize();
        this.cancellationTokenSource = new CancellationTokenSource();
        this.actionBufferedProcessor = new ActionBufferedProcessor();
        // Must be started before any drop arrives, because OnDragDrop and OpenSymbol only push
        // work onto this queue.
        this.actionBufferedProcessor.Start();

        // Defaults to the binomial model. The Settings setter can replace it with a new model
        // built from the stored selection.
        this.watchlistProcessor = new WatchlistOptionAnalyticsProcessor(new PaperRequestManager())
        {
            PricingModel = PriceModel.CreateModel(PriceModels.Binomial)
        };
        // Shares one processor with the base class, so base handlers and this class work on the
        // same requests. LoadProcessor runs after the assignment.
        Processor = this.watchlistProcessor;
        this.watchlistProcessor.LoadProcessor();

        // Order matters. The toolbar must exist before ShowWatchlistToolbar is set below. The base
        // menu items that CreateContextMenuItems moves come from base.Initialize above.
        CreateComponent();
        CreateButtons();
        CreateContextMenuItems();

        this.CustomPluginTitle = new TablePluginTitle(this.PositionsTable);

        // Turns on the totals row whose cell text PositionsTable_TableFormatTotal produces.
        this.PositionsTable.ShowTotal = true;
        this.PositionsTable.ShowCreatePanelContextMenu = true;

        // Register event handlers
        this.PositionsTable.OnDoDragDrop += OptionWatchlistPanel_OnDoDragDrop;
        // The table's settings menu entry opens this panel's settings screen.
        this.PositionsTable.OnSettingsContextMenuClick += OptionWatchlistPanel_OnSettingsHandler;
        // Set last because its setter touches toolbarRenderer and triggers a layout pass.
        ShowWatchlistToolbar = true;
    }

    /// <summary>
    /// Builds one WatchlistPanelButtonAction per action column, coded Buy, Sell and Custom. Each
    /// one is stored in its column's AdditionalSettings, where the click handlers find it again.
    /// For example, i = 1 binds column 46 to code "Sell", which becomes buttonAction[1].
    /// </summary>
    private void CreateButtons()
    {
        var templates = new[] { COLUMN_ACTION_BUTTONS_1, COLUMN_ACTION_BUTTONS_2, COLUMN_ACTION_BUTTONS_3 };
        var templateNames = new[] { nameof(WatchlistPanelButtonActionType.Buy), nameof(WatchlistPanelButtonActionType.Sell), nameof(WatchlistPanelButtonActionType.Custom) };
        var actions = new List<WatchlistPanelButtonAction>();

        for (var i = 0; i < templates.Length; i++)
        {
            var buttonAction = new WatchlistPanelButtonAction(false) { Code = templateNames[i] };
            this.PositionsTable.columns[templates[i]].AllowFiltering = false;
            this.PositionsTable.columns[templates[i]].AdditionalSettings = buttonAction;
            this.PositionsTable.columns[templates[i]].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;
            actions.Add(buttonAction);
            // Code, caption and colour changes each refresh the table through the handlers further
            // down.
            buttonAction.CodeChanged += ButtonAction_CodeChanged;
            buttonAction.ButtonTextChanged += ButtonAction_ButtonTextChanged;
            buttonAction.ButtonColorChanged += ButtonAction_ButtonColorChanged;
        }
        this.buttonAction = actions.ToArray();
    }

    /// <summary>
    /// Builds the toolbar, which keeps its own state in a json file under the plugin's settings
    /// folder. Left to right it holds the subscribe button, the settings button and the progress
    /// label; then the text label, the calculate button and the lock button are aligned right.
    /// </summary>
    private void CreateComponent()
    {
        this.toolbarRenderer = new ToolBarRenderer(Window.CreateRenderingControl($"storage//{PluginInfo.FolderRelativePath}Settings//{PluginInfo.Name}_toolbarRenderer.json"));
        this.toolbarRenderer.Initialize();
        this.toolbarRenderer.Padding = new NativeThickness(3, 3, 3, 0);
        this.toolbarRenderer.AddItem(this.tbrSubscribeSymbols = new ToolBarRendererButtonItem
        {
            Width = 20,
            Height = 20,
            Padding = 5,
            Mode = ToolBarRendererImageButtonItemMode.Image,
            Glyph = "storage//default//images//apply.svg"
        });
        this.toolbarRenderer.AddItem(this.tbrShowSettings = new ToolBarRendererButtonItem
        {
            Width = 20,
            Height = 20,
            Padding = 5,
            Mode = ToolBarRendererImageButtonItemMode.Image,
            Glyph = "storage//default//images//settings.svg"
        });
        this.toolbarRenderer.AddItem(this.tbrProcessing = new ToolBarRendererLabelItem
        {
            Height = 16,
            HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Left,
            ForeColor = Color.FromArgb(50, 219, 135),
            Padding = 5
        });
        this.toolbarRenderer.AddItem(this.tbrText = new ToolBarRendererLabelItem
        {
            HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right,
            Padding = 5,
            Height = 18,
            Text = strategy
        });
        this.toolbarRenderer.AddItem(this.tbrCalculateUnderlying = new ToolBarRendererButtonItem
        {
            GlyphFont = global::TradingPlatform.PresentationLayer.Plugins.Resources.Fonts.ChartIconsFont12,
            Width = 20,
            Height = 20,
            Padding = 5,
            Mode = ToolBarRendererImageButtonItemMode.Image,
            HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right,
            Glyph = "D",
        });
        this.toolbarRenderer.AddItem(this.tbrLock = new ToolBarRendererButtonItem
        {
            Width = 20,
            Height = 20,
            Padding = 5,
            Mode = ToolBarRendererImageButtonItemMode.Image,
            HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right,
            Glyph = "storage//default//images//lock.svg",
            GlyphFont = global::TradingPlatform.PresentationLayer.Plugins.Resources.Fonts.IconsFont16,
        });

        // Only the subscribe and lock buttons get click handlers. The calculate and settings
        // buttons are created but hidden.
        this.tbrSubscribeSymbols.OnMouseClick += TbrSubscribeSymbols_OnMouseClick;
        this.tbrLock.OnMouseClick += TbrLock_OnMouseClick;

        this.tbrCalculateUnderlying.Visible = false;
        this.tbrShowSettings.Visible = false;
    }

    /// <summary>
    /// Creates the watchlist commands and rebuilds the table menu. The base analyse-paper item is
    /// removed for good, and the base remove item is taken out and re-added so it sits among the
    /// watchlist commands. The captions of the new items are filled in by Localize.
    /// </summary>
    private void CreateContextMenuItems()
    {
        this.lockWatchlistMenuItem = new NativeMenuItem
        {
            Action = OptionWatchlistPanel_OnLockWatchlist,
            ClickType = default
        };

        this.subscribeWatchlistMenuItem = new NativeMenuItem
        {
            Action = OptionWatchlistPanel_OnSubscribeWatchlist,
            ClickType = default
        };
        this.analyseStrategyMenuItem = new NativeMenuItem
        {
            Action = OptionWatchlistPanel_OnAnalyseStrategy,
            ClickType = default
        };
        this.subscribeStrategyMenuItem = new NativeMenuItem
        {
            Action = OptionWatchlistPanel_OnSubscribeStrategy,
            ClickType = default
        };

        this.PositionsTable.ContextMenuItems.Remove(this.analysePaperMenuItem);
        this.PositionsTable.ContextMenuItems.Remove(this.removePaperMenuItem);

        this.PositionsTable.ContextMenuItems.Add(new NativeMenuSeparator());
        this.PositionsTable.ContextMenuItems.Add(this.subscribeStrategyMenuItem);
        this.PositionsTable.ContextMenuItems.Add(new NativeMenuSeparator());
        this.PositionsTable.ContextMenuItems.Add(this.subscribeWatchlistMenuItem);
        this.PositionsTable.ContextMenuItems.Add(this.removePaperMenuItem);
        this.PositionsTable.ContextMenuItems.Add(this.analyseStrategyMenuItem);
        this.PositionsTable.ContextMenuItems.Add(this.lockWatchlistMenuItem);
    }

    #region Override Methods
    /// <summary>
    /// Initializing the table with an item built from nulls defines the column set that the COLUMN_
    /// constants index. The rest configures totals and the button columns.
    /// </summary>
    protected override void InitializeTableColumns()
    {
        this.PositionsTable.Initialize(new OptionAnalyticsPanelItem(null, null, null));

        // Every column that gets a total here has its text formatted in
        // PositionsTable_TableFormatTotal. The columns from B onward, except PnL cost percent,
        // recompute their total from the child rows there.
        this.PositionsTable.columns[COLUMN_DE].ShowTotal = true;
        this.PositionsTable.columns[COLUMN_D].ShowTotal = true;
        this.PositionsTable.columns[COLUMN_G].ShowTotal = true;
        this.PositionsTable.columns[COLUMN_V].ShowTotal = true;
        this.PositionsTable.columns[COLUMN_R].ShowTotal = true;
        this.PositionsTable.columns[COLUMN_B].ShowTotal = true;
        this.PositionsTable.columns[COLUMN_T].ShowTotal = true;
        this.PositionsTable.columns[COLUMN_AVGBLD].ShowTotal = true;
        this.PositionsTable.columns[COLUMN_AVGSLD].ShowTotal = true;
        this.PositionsTable.columns[COLUMN_BLD].ShowTotal = true;
        this.PositionsTable.columns[COLUMN_SLD].ShowTotal = true;
        this.PositionsTable.columns[COLUMN_IMPLIED_VOLATILITY].ShowTotal = true;
        this.PositionsTable.columns[COLUMN_PNL_COST].ShowTotal = true;
        this.PositionsTable.columns[COLUMN_PNL_COST_PERCENT].ShowTotal = true;

        // Only these columns get a Sum total type. The percent and greek columns format the value
        // they receive, while IV and PnL cost recompute their own totals from the child rows.
        this.PositionsTable.columns[COLUMN_IMPLIED_VOLATILITY].TotalType = AdvancedDataGridViewTextBoxColumnTotalType.Sum;
        this.PositionsTable.columns[COLUMN_PNL_COST].TotalType = AdvancedDataGridViewTextBoxColumnTotalType.Sum;
        this.PositionsTable.columns[COLUMN_PNL_COST_PERCENT].TotalType = AdvancedDataGridViewTextBoxColumnTotalType.Sum;
        this.PositionsTable.columns[COLUMN_DE].TotalType = AdvancedDataGridViewTextBoxColumnTotalType.Sum;
        this.PositionsTable.columns[COLUMN_D].TotalType = AdvancedDataGridViewTextBoxColumnTotalType.Sum;
        this.PositionsTable.columns[COLUMN_G].TotalType = AdvancedDataGridViewTextBoxColumnTotalType.Sum;
        this.PositionsTable.columns[COLUMN_V].TotalType = AdvancedDataGridViewTextBoxColumnTotalType.Sum;
        this.PositionsTable.columns[COLUMN_R].TotalType = AdvancedDataGridViewTextBoxColumnTotalType.Sum;

        // Group rows show step, subscribe (red), book (green) and the three action buttons. Clicks
        // go to ProcessGroupRowButtonItemHandler, and captions come from
        // PositionsTable_GetValueForGroupRowEditingInfo.
        this.PositionsTable.GroupRowCellsEditingInfo[COLUMN_STEP] = new TableEditingInfo
        {
            ControlType = ControlType.Button,
        };
        this.PositionsTable.GroupRowCellsEditingInfo[COLUMN_SUBSCRIBE] = new TableEditingInfo
        {
            ControlType = ControlType.Button,
            ButtonColor = TableEditingInfoButtonColor.Red
        };
        this.PositionsTable.GroupRowCellsEditingInfo[COLUMN_BOOK] = new TableEditingInfo
        {
            ControlType = ControlType.Button,
            ButtonColor = TableEditingInfoButtonColor.Green
        };
        this.PositionsTable.GroupRowCellsEditingInfo[COLUMN_ACTION_BUTTONS_1] = new TableEditingInfo
        {
            ControlType = ControlType.Button,
        };
        this.PositionsTable.GroupRowCellsEditingInfo[COLUMN_ACTION_BUTTONS_2] = new TableEditingInfo
        {
            ControlType = ControlType.Button,
        };
        this.PositionsTable.GroupRowCellsEditingInfo[COLUMN_ACTION_BUTTONS_3] = new TableEditingInfo
        {
            ControlType = ControlType.Button,
        };

        // Button columns hold captions rather than data, so filtering and sorting are turned off
        // and the content is centred.
        this.PositionsTable.columns[COLUMN_ACTION_BUTTONS_1].AllowFiltering = false;
        this.PositionsTable.columns[COLUMN_ACTION_BUTTONS_2].AllowFiltering = false;
        this.PositionsTable.columns[COLUMN_ACTION_BUTTONS_3].AllowFiltering = false;
        this.PositionsTable.columns[COLUMN_SUBSCRIBE].AllowFiltering = false;
        this.PositionsTable.columns[COLUMN_BOOK].AllowFiltering = false;

        this.PositionsTable.columns[COLUMN_ACTION_BUTTONS_1].UseSorting = false;
        this.PositionsTable.columns[COLUMN_ACTION_BUTTONS_2].UseSorting = false;
        this.PositionsTable.columns[COLUMN_ACTION_BUTTONS_3].UseSorting = false;
        this.PositionsTable.columns[COLUMN_SUBSCRIBE].UseSorting = false;
        this.PositionsTable.columns[COLUMN_BOOK].UseSorting = false;
        
        this.PositionsTable.columns[COLUMN_ACTION_BUTTONS_1].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;
        this.PositionsTable.columns[COLUMN_ACTION_BUTTONS_2].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;
        this.PositionsTable.columns[COLUMN_ACTION_BUTTONS_3].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;
        this.PositionsTable.columns[COLUMN_SUBSCRIBE].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;
        this.PositionsTable.columns[COLUMN_BOOK].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;
    }

    /// <summary>
    /// Runs the base first, then resets only when the plugin state is Full or WindowOnly. The reset
    /// clears the progress text, cancels the current token, empties the table and the processor's
    /// strategy groups, and regroups.
    /// </summary>
    public override void Populate(PluginParameters args = null)
    {
        base.Populate(args);

        if (PluginState != PluginState.Full && PluginState != PluginState.WindowOnly)
            return;

        ProcessingText = string.Empty;
        execMethodCancellationTokenResource();
        this.PositionsTable.ClearAll();
        Processor?.ClearStrategyGroups();
        this.PositionsTable.Regroup();
    }

    /// <summary>
    /// When the toolbar is shown, the table is pushed 30 px down and the toolbar is pinned to the
    /// top at 30 px high. When it is hidden, only the table margin changes, since the renderer is
    /// invisible.
    /// </summary>
    protected override void OnLayoutUpdated()
    {
        base.OnLayoutUpdated();

        if (this.PositionsTable != null)
            this.PositionsTable.Layout.Margin = NonClientMargin.AddTop(ShowWatchlistToolbar ? 30 : 0);

        if (this.toolbarRenderer != null)
        {
            if (ShowWatchlistToolbar)
            {
                this.toolbarRenderer.Layout.Margin = NonClientMargin;
                this.toolbarRenderer.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                this.toolbarRenderer.Layout.Height = 30;
            }
        }
    }

    /// <summary>
    /// Each target is null-checked, so it can run whether or not the table and menu items exist
    /// yet.
    /// </summary>
    public override void Localize()
    {
        base.Localize();

        if (this.PositionsTable != null)
        {
            this.PositionsTable.Localize(PluginInfo.FolderName);
            this.PositionsTable.NoDataMessage = loc._(LOC_No_data_available_to_display, null, Instrument);
            this.PositionsTable.NoDataComment = loc._(LOC_To_load_contract_data_this_windows_need_to_receive_updated_market_data, null, Instrument);
        }
        if (this.subscribeWatchlistMenuItem != null)
            this.subscribeWatchlistMenuItem.Text = loc._(LOC_Populate_and_subscribe_row_prices, null, Instrument);
        if (this.removePaperMenuItem != null)
            this.removePaperMenuItem.Text = loc._(LOC_Delete_all_row, null, Instrument);
        if (this.analyseStrategyMenuItem != null)
            this.analyseStrategyMenuItem.Text = loc._(LOC_Analyze, null, Instrument);
        if (this.subscribeStrategyMenuItem != null)
            this.subscribeStrategyMenuItem.Text = loc._(LOC_Subscribe_leg_prices, null, Instrument);
    }

    /// <summary>
    /// The getter composes the full settings list. It adds a Calculation group (sort index 10) with
    /// interest rate, IV price, pricing model and order delay, then the table's own settings, the
    /// toolbar and lock flags, and an advanced Subscription group taken from the processor.
    /// </summary>
    public override IList<SettingItem> Settings
    {
        get
        {
            var panelSettings = base.Settings;
            var calculationSettings = new List<SettingItem>
            {
                new SettingItemDouble(nameof(Processor.InterestRatePercent), Processor.InterestRatePercent)
                {
                    // The rate is kept in percent, with two decimals, steps of 0.01 and no
                    // negative values.
                    Increment = 0.01,
                    Minimum= 0,
                    DecimalPlaces = 2,
                    Text = loc._("Interest Rate", null, Instrument)
                },

                new SettingItemSelectorLocalized(nameof(Processor.IVCalculationPrice), new SelectItem("Last", (int)Processor.IVCalculationPrice), new List<SelectItem>
                {
                    new SelectItem(loc._("Mid", null, Instrument), (int)OptionPriceType.Mid),
                    new SelectItem(loc._("Bid", null, Instrument), (int)OptionPriceType.Bid),
                    new SelectItem(loc._("Ask", null, Instrument), (int)OptionPriceType.Ask),
                    new SelectItem(loc._("Last", null, Instrument), (int)OptionPriceType.Last),
                })
                {
                    // The selector stores the OptionPriceType as an int, which the setter casts
                    // back to the enum.
                    Text = loc._("IV Calculation Price", null, Instrument),
                },
                new SettingItemSelectorLocalized(nameof(Processor.PricingModel), new SelectItem("BlackSholes", (int)Processor.PricingModel.Type), new List<SelectItem>
                {
                    new SelectItem(loc._("Binomial", null, Instrument), (int)PriceModels.Binomial),
                    new SelectItem(loc._("BlackShole76", null, Instrument), (int) PriceModels.Black76),
                })
                {
                    // Stores the PriceModels value of the current model's Type as an int. The
                    // setter builds a fresh model from it.
                    Text = loc._("Pricing Model", null, Instrument),
                },
                new SettingItemInteger(nameof(PlacingOrdersDelay), PlacingOrdersDelay)
                {
                    Text = loc._("Delay time between placing orders", null, Instrument),
                    Minimum = 1,
                    Increment = 1,
                }
            };
            // Group names are LOC_Calculation and LOC_Subscription, which the setter uses as the
            // lookup paths, so the names on both sides must stay the same.
            panelSettings.Add(new SettingItemGroup(LOC_Calculation, calculationSettings, 10));

            // Table settings
            panelSettings.AddRange(this.PositionsTable.Settings);

            // Watchlist toolbar
            panelSettings.Add(new SettingItemBoolean(ID_ShowWatchlistToolbar, ShowWatchlistToolbar, 150)
            {
                Text = loc._(LOC_Show_watchlist_toolbar, null, Instrument)
            });

            // The lock flag is saved with the panel and restored by the setter through
            // LockWatchlist.
            panelSettings.Add(new SettingItemBoolean(ID_LockWatchlist, LockWatchlist, 200)
            {
                Text = loc._(LOC_Locked_title, null, Instrument)
            });

            // Quote settings
            panelSettings.Add(new SettingItemGroup(LOC_Subscription, this.watchlistProcessor.Settings) { 
                VisibilityMode = VisibilityMode.Advanced,
            });

            return panelSettings;
        }
        set
        {
            // Applies the base and table settings first. The button codes are joined before the
            // rest is applied, for example "Buy,Sell,Custom", and compared again at the end. Any
            // difference triggers UpdateAllItems so the rows show the new buttons.
            base.Settings = value;
            this.PositionsTable.Settings = value;

            string button1Code = string.Join(",", this.buttonAction.Select(x => x.Code).ToArray());
            if (value.GetItemByName(LOC_Subscription) is SettingItemGroup item)
                this.watchlistProcessor.Settings = item.Value as List<SettingItem>;

            // Each calculation item is applied only if it is found under the Calculation path with
            // the expected type, so missing or mistyped entries keep the current values.
            if (value.GetItemByPath(LOC_Calculation, nameof(Processor.InterestRatePercent)) is SettingItemDouble interestRate)
                Processor.InterestRatePercent = (double)interestRate.Value;
            if (value.GetItemByPath(LOC_Calculation, nameof(Processor.IVCalculationPrice)) is SettingItemSelectorLocalized ivCalculationPrice)
                Processor.IVCalculationPrice = (OptionPriceType)(int)((SelectItem)ivCalculationPrice.Value).Value;
            if (value.GetItemByPath(LOC_Calculation, nameof(Processor.PricingModel)) is SettingItemSelectorLocalized pricingModel)
                Processor.PricingModel = PriceModel.CreateModel((PriceModels)(int)((SelectItem)pricingModel.Value).Value);
            if (value.GetItemByPath(LOC_Calculation, nameof(PlacingOrdersDelay)) is SettingItemInteger placingOrdersDelay)
                PlacingOrdersDelay = (int)placingOrdersDelay.Value;

            // SettingsHolder lookups by ID. Assigning ShowWatchlistToolbar re-runs the layout, and
            // LockWatchlist reapplies all the table restrictions.
            SettingsHolder settings = new SettingsHolder(value);
            if(settings.TryGetValue(ID_ShowWatchlistToolbar, out var showWatchlistToolbar))
                ShowWatchlistToolbar = (bool)showWatchlistToolbar.Value;

            if (settings.TryGetValue(ID_LockWatchlist, out var lockWatchlist))
                LockWatchlist = (bool)lockWatchlist.Value;

            var actionButtonCode = string.Join(",", this.buttonAction.Select(x => x.Code).ToArray());
            if (button1Code != actionButtonCode)
                this.PositionsTable.UpdateAllItems();
        }
    }

    /// <summary>
    /// Builds the table item for a request. A Fake symbol is first swapped for a real one resolved
    /// through Core from its info, and the account is reset to the symbol's default. The item is
    /// then bound to the processor's runtime row for the request's UniqueIdHash and to the shared
    /// buttonAction array.
    /// </summary>
    internal override OptionAnalyticsPanelItem GetPaperPositionTableItem(PaperModifyRequest request)
    {
        if (request.Symbol.State == BusinessObjectState.Fake)
            request.Symbol = Core.Instance.GetSymbol(request.Symbol.CreateInfo());

        request.Account = request.Symbol.GetDefaultAccount();
        return new OptionAnalyticsPanelItem(request,
            this.watchlistProcessor.GetRowForRequest(request.UniqueIdHash), this.buttonAction);
    }

    /// <summary>
    /// Disposes the toolbar, resets the processor, cancels the token and stops the queue before the
    /// base disposal. watchlistProcessor and actionBufferedProcessor are used unchecked, so this
    /// needs Initialize to have run.
    /// </summary>
    public override void Dispose()
    {
        if (this.toolbarRenderer != null)
        {
            this.toolbarRenderer.Dispose();
            this.toolbarRenderer = null;
        }

        this.watchlistProcessor.ResetProcessor();
        execMethodCancellationTokenResource();

        this.actionBufferedProcessor.Stop();
        base.Dispose();
    }

    /// <summary>
    /// Keeps the menu in step with the lock and the selection. Analyse needs at least one row and
    /// no lock. Exclude and ungroup are always off. Create-custom-strategy is enabled only with no
    /// strategy selected, and subscribe-strategy only with one selected.
    /// </summary>
    protected override void UpdateContextItemsState()
    {
        base.UpdateContextItemsState();

        this.lockWatchlistMenuItem.Text = LockWatchlist ? loc._(LOC_Unlocked_title, null, Instrument) : loc._(LOC_Locked_title, null, Instrument);
        this.subscribeWatchlistMenuItem.Enabled = !LockWatchlist;
        this.analyseStrategyMenuItem.Enabled = this.PositionsTable.RowsArray.Count > 0 && !LockWatchlist;
        this.excludeFromStrategyMenuItem.Enabled = false;
        this.ungroupStrategyMenuItem.Enabled = false;
        var selectedStrategy = GetSelectedStrategyRequests();
        this.createCustomStrategyMenuItem.Enabled = selectedStrategy.Count == 0;
        this.subscribeStrategyMenuItem.Enabled = selectedStrategy.Count > 0;
    }

    /// <summary>
    /// Collects the connection of every request in the processor's paper manager, with duplicates
    /// removed. For example, three requests on two connections give two ids.
    /// </summary>
    public override ConnectionDependency GetConnectionStateDependency()
    {
        var connections = new List<string>();

        foreach (var request in this.watchlistProcessor?.PaperManager?.Requests)
        {
            connections.Add(request.ConnectionId);
        }
        return new ConnectionDependency
        {
            Behavior = ConnectionDependencyBehavior.Advanced,
            DependentConnectionsIds = connections.Distinct().ToArray()
        };
    }

    /// <summary>
    /// Produces the totals text for a group. An empty or null group gives an empty string, and the
    /// symbol-based branches format with the first child row's symbol.
    /// </summary>
    protected override string PositionsTable_TableFormatTotal(double value, int column, TableGroupRow groupRow)
    {
        if (groupRow == null || groupRow.ChildRows.Count == 0)
            return string.Empty;

        switch (column)
        {
            // Greek columns format the value passed in, which these columns total as a Sum.
            case COLUMN_DE:
            case COLUMN_D:
            case COLUMN_G:
            case COLUMN_V:
            case COLUMN_R:
                return OptionDeskHelper.FormatGreek(value);

            // Quantity-weighted sum: total = Σ quantity × cell value, skipping rows whose cells
            // are not doubles or whose value is NaN. For example, quantities 2 and -1 with values
            // 1.5 and 3.0 give 3.0 − 3.0 = 0. B and PnL cost are shown as prices, the rest as
            // quantities.
            case COLUMN_B:
            case COLUMN_T:
            case COLUMN_SLD:
            case COLUMN_AVGSLD:
            case COLUMN_PNL_COST:
                {
                    var isPriceColumn = column == COLUMN_B || column == COLUMN_PNL_COST;
                    var total = 0.0;
                    foreach (var row in groupRow.ChildRows)
                    {
                        var quantity = row.cells[COLUMN_QUANTITY].Value;
                        if (quantity is double quantityValue)
                        {
                            var valueData = row.cells[column].Value;
                            if (valueData is double volume)
                            {
                                if (!double.IsNaN(volume))
                                {
                                    total += quantityValue * volume;
                                }
                            }
                        }
                    }

                    if (isPriceColumn)
                        return groupRow.ChildRows[0].item.CurrentSymbol.FormatPrice(total);
                    else
                        return groupRow.ChildRows[0].item.CurrentSymbol.FormatQuantity(total, GreeksTableItem.DisplayQuantityInLots, GreeksTableItem.AbbreviateVolumes);
                }

            // Both columns are computed from the BLD and AVGBLD cells, using the absolute quantity
            // and the row's side. For the BLD column, Buy rows add BLD × q and Sell rows subtract
            // AVGBLD × q. For the AVGBLD column, Buy rows add AVGBLD × q and Sell rows subtract
            // BLD × q.
            case COLUMN_BLD:
            case COLUMN_AVGBLD:
                {
                    var totalDiff = 0.0;
                    var cost = 0.0;
                    foreach (var row in groupRow.ChildRows)
                    {
                        var side = row.cells[COLUMN_SIDE].Value;
                        if (side is not Side sideValue)
                            continue;
                        var quantity = row.cells[COLUMN_QUANTITY].Value;
                        if (quantity is not double quantityValue)
                            continue;
                        if (double.IsNaN(quantityValue))
                            continue;

                        // The absolute value makes the side alone decide whether a row adds or
                        // subtracts. Example for the BLD column: a Buy of 2 with BLD 1.2 and a
                        // Sell of -1 with AVGBLD 0.8 give 2.4 − 0.8 = 1.6.
                        quantityValue = Math.Abs(quantityValue);
                        var columnCost = row.cells[COLUMN_BLD].Value;
                        if (columnCost is double costValue)
                        {
                            if (!double.IsNaN(costValue))
                            {
                                if (column == COLUMN_BLD && sideValue == Side.Buy)
                                    totalDiff += costValue * quantityValue;
                                else if (column == COLUMN_AVGBLD && sideValue == Side.Sell)
                                    cost += costValue * quantityValue;
                            }
                        }

                        columnCost = row.cells[COLUMN_AVGBLD].Value;
                        if (columnCost is double costValue2)
                        {
                            if (!double.IsNaN(costValue2))
                            {
                                if (column == COLUMN_BLD && sideValue == Side.Sell)
                                    cost += costValue2 * quantityValue;
                                else if (column == COLUMN_AVGBLD && sideValue == Side.Buy)
                                    totalDiff += costValue2 * quantityValue;
                            }
                        }
                    }

                    var total = totalDiff - cost;
                    return groupRow.ChildRows[0].item.CurrentSymbol.FormatPrice(total);
                }
            // Sums the absolute IV and absolute quantity over rows with a valid IV, then divides.
            // The sign of the result comes from the last row whose IV and quantity are both
            // non-zero. For example, IV 0.3 with qty 2 and IV 0.5 with qty -1 give 0.8 / 3 ≈
            // 0.267, negated to -0.267 because 0.5 / -1 < 0.
            case COLUMN_IMPLIED_VOLATILITY:
                {
                    var totalCost = 0.0;
                    var totalQuantity = 0.0;
                    var sign = 1.0;
                    foreach (var row in groupRow.ChildRows)
                    {
                        var columnCost = row.cells[COLUMN_IMPLIED_VOLATILITY].Value;
                        if (columnCost is double costValue)
                        {
                            if (!double.IsNaN(costValue))
                            {
                                totalCost = Math.Abs(totalCost) + Math.Abs(costValue);

                                var quantity = row.cells[COLUMN_QUANTITY].Value;
                                if (quantity is double quantityValue)
                                {
                                    if (!double.IsNaN(quantityValue))
                                    {
                                        totalQuantity = Math.Abs(totalQuantity) + Math.Abs(quantityValue);
                                        if (quantityValue != 0 && costValue != 0)
                                            sign = costValue / quantityValue;
                                    }
                                }
                            }
                        }
                    }

                    // When no row contributed anything, so both sums are 0, the result is set to
                    // 1.
                    double total;
                    if (totalCost == 0 && totalQuantity == 0)
                        total = 1;
                    else
                        total = (totalCost / totalQuantity) * (sign < 0 ? -1 : 1);

                    return groupRow.ChildRows[0].item.CurrentSymbol.FormatQuantity(total, GreeksTableItem.DisplayQuantityInLots, GreeksTableItem.AbbreviateVolumes);
                }

            // The percent column and every column not listed above format the value passed in
            // unchanged.
            case COLUMN_PNL_COST_PERCENT:
                return OptionsHelper.FormatVolume(value);

            default:
                return OptionsHelper.FormatVolume(value);
        }
    }

    /// Table events
    protected override void PositionsTable_AfterEditItem(object sender, TableItem item, int index, object value, int comboIndex)
    {
        // The base edit handling runs before the lock check, so only the watchlist-specific
        // effects below are blocked while locked. A Note edit writes the text into the runtime
        // row's Comment and refreshes the item. A Step edit converts the value to a double,
        // updates the signed quantity and resubmits the request to the processor.
        base.PositionsTable_AfterEditItem(sender, item, index, value, comboIndex);

        if (LockWatchlist)
            return;

        if (item is not OptionAnalyticsPanelItem row)
            return;

        switch (index)
        {
            case COLUMN_NOTE:
                this.watchlistProcessor.GetRowForRequest(row.Request.UniqueIdHash).Comment = value.ToString();
                item.OnUpdate();
                break;

            case COLUMN_STEP:
                {
                    ProcessRequestUpdateQuantity(row.Request, Convert.ToDouble(value));
                    this.watchlistProcessor.ProcessRequestManageProcess(row.Request);
                    break;
                }

            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// A click in an action column takes the WatchlistPanelButtonAction stored on that column and
    /// runs it with the row's symbol. Rows without a symbol are ignored.
    /// </summary>
    protected override void PositionsTable_AfterButtonItem(TableItem item, int index)
    {
        base.PositionsTable_AfterButtonItem(item, index);

        if (index == COLUMN_ACTION_BUTTONS_1 || index == COLUMN_ACTION_BUTTONS_2 || index == COLUMN_ACTION_BUTTONS_3)
        {
            if (this.PositionsTable.columns[index].AdditionalSettings is WatchlistPanelButtonAction buttonAction)
            {
                if (item is ICurrentSymbol currentSymbol && currentSymbol.CurrentSymbol != null)
                {
                    buttonAction.Action.Invoke(currentSymbol.CurrentSymbol);
                }
            }
        }
    }

    /// <summary>
    /// Group-row buttons. Step opens a shift menu, the action columns act on the strategy's
    /// synthetic symbol, subscribe and book submit every row of the group, and any other column
    /// falls back to the base handler.
    /// </summary>
    protected override void ProcessGroupRowButtonItemHandler(TableGroupRow groupRow, int columnIndex)
    {
        if (COLUMN_STEP == columnIndex)
        {
            // The rows are captured when the menu opens, so the menu actions change exactly these
            // requests.
            var rows = GetGroupStrategyPaperRows(groupRow.GroupValue);
            var menu = new NativeContextMenu(Array.Empty<NativeMenuItem>());
            menu.Items.Add(new NativeMenuItem
            {
                Text = loc._(LOC_Shift_price_up, null, Instrument),
                Action = item =>
                {
                    foreach (var row in rows)
                    {
                        // The step is the symbol's LotStep for standalone rows, or the leg's
                        // absolute Quantity for strategy legs. Shift up adds the step when
                        // TradingQuantity ≥ step and subtracts it otherwise. With step 1, 3
                        // becomes 4 and -2 becomes -3.
                        var tickStep = string.IsNullOrEmpty(row.Request.StrategyId) ? row.Request.Symbol.LotStep : Math.Abs(row.Request.Quantity);
                        if (row.Request.TradingQuantity >= tickStep)
                            ProcessRequestUpdateQuantity(row.Request, row.Request.TradingQuantity + tickStep);
                        else if (row.Request.TradingQuantity < tickStep)
                            ProcessRequestUpdateQuantity(row.Request, row.Request.TradingQuantity - tickStep);
                        row.OnUpdate();
                    }

                    this.PositionsTable.UpdateDisplayedRows();
                },
                ClickType = NativeMenuClickType.NoCache,
            });

            menu.Items.Add(new NativeMenuItem
            {
                Text = loc._(LOC_Shift_price_down, null, Instrument),
                Action = item =>
                {
                    foreach (var row in rows)
                    {
                        // Shift down moves toward zero by one step, and values inside [-step,
                        // step] stay unchanged. With step 1, 3 becomes 2, -3 becomes -2, and 1
                        // stays 1.
                        var tickStep = string.IsNullOrEmpty(row.Request.StrategyId) ? row.Request.Symbol.LotStep : Math.Abs(row.Request.Quantity);

                        if (row.Request.TradingQuantity > tickStep)
                            ProcessRequestUpdateQuantity(row.Request, row.Request.TradingQuantity - tickStep);
                        else if (row.Request.TradingQuantity < -tickStep)
                            ProcessRequestUpdateQuantity(row.Request, row.Request.TradingQuantity + tickStep);
                        row.OnUpdate();
                    }

                    this.PositionsTable.UpdateDisplayedRows();
                },
                ClickType = NativeMenuClickType.NoCache,
            });
            // The menu opens at the mouse's x and 70 px above its y.
            menu.Position = new Point(Window.Mouse.Position.X, Window.Mouse.Position.Y - 70);
            ShowContextMenu(menu);
        }
        else if (COLUMN_ACTION_BUTTONS_1 == columnIndex || COLUMN_ACTION_BUTTONS_2 == columnIndex || COLUMN_ACTION_BUTTONS_3 == columnIndex)
        {
            // Works only for a group whose first row has a StrategyId known to the processor. The
            // strategy's synthetic name is looked up among Core's synthetics, and if none matches,
            // the click does nothing.
            if (this.PositionsTable.columns[columnIndex].AdditionalSettings is WatchlistPanelButtonAction buttonAction)
            {
                var rows = GetGroupStrategyPaperRows(groupRow.GroupValue);
                if (rows.Count > 0 && !string.IsNullOrEmpty(rows[0].Request.StrategyId) &&
                    this.watchlistProcessor.StrategyGroupsByIDs.TryGetValue(rows[0].Request.StrategyId, out var strategyGroup))
                {
                    var syntheticName = this.watchlistProcessor.GetStrategySyntheticName(strategyGroup);
                    var synthetic = Core.Instance.Synthetics.FirstOrDefault(s => s.Name == syntheticName);
                    if (synthetic != null)
                    {
                        buttonAction.Action.Invoke(synthetic);
                        return;
                    }
                }
            }
        }
        else if (COLUMN_SUBSCRIBE == columnIndex || COLUMN_BOOK == columnIndex)
        {
            var rows = GetGroupStrategyPaperRows(groupRow.GroupValue);
            if (rows != null)
            {
                // Book orders the rows by descending Side value and subscribe by ascending, so the
                // two send the legs in opposite orders. An outer task walks the list, starting one
                // task per row that hands the request to the processor with the booked flag.
                bool isBooked = COLUMN_BOOK == columnIndex;
                var rrows = isBooked ? rows.OrderByDescending(a => a.Request.Side).ToList() : rows.OrderBy(a => a.Request.Side).ToList();
                Task.Factory.StartNew(() =>
                {
                    for (int i = 0; i < rrows.Count; i++)
                    {
                        var row = rrows[i];
                        Task.Factory.StartNew(() => { this.watchlistProcessor?.TransaqPaper(row.Request, isBooked); });
                        // The sleep only spaces out task starts, and the per-row tasks may still
                        // overlap. With a delay of 10 and three rows there are two 10 ms pauses,
                        // and delays below 10 give none.
                        if (PlacingOrdersDelay >= 10 && i != rrows.Count - 1)
                            Thread.Sleep(PlacingOrdersDelay);
                    }
                });
            }
        }
        else
        {
            base.ProcessGroupRowButtonItemHandler(groupRow, columnIndex);
        }
    }

    protected override void ProcessRequestSideReverseHandler(PaperModifyRequest request)
    {
        // After the base reverses the side, the sign of TradingQuantity is forced to match it. For
        // example, a Sell with 5 becomes -5 and a Buy with -5 becomes 5.
        base.ProcessRequestSideReverseHandler(request);

        if (request.Side == Side.Buy)
        {
            request.TradingQuantity = Math.Abs(request.TradingQuantity);
        }
        else if (request.Side == Side.Sell)
        {
            request.TradingQuantity = -Math.Abs(request.TradingQuantity);
        }
    }

    protected override void ProcessRequestUpdateQuantity(PaperModifyRequest request, double value)
    {
        // Stores the signed value and derives the side from it. The base update runs only for
        // requests without a StrategyId, so strategy legs just have these two fields changed.
        request.TradingQuantity = value;
        request.Side = OptionsHelper.GetSideByQuantity(value);

        if (string.IsNullOrEmpty(request.StrategyId))
        {
            base.ProcessRequestUpdateQuantity(request, value);
        }
    }

    /// <summary>
    /// Sets up per-row editors on top of the base ones. Note is a text box that applies on every
    /// keystroke. Strategy rows have Step, Quantity and Side editable but with no editor.
    /// Standalone rows get a quantity box stepping by MinLot, with decimals derived from MinLot.
    /// </summary>
    protected override void InitializeRowEditingInfo(TableRow row, PaperModifyRequest obj)
    {
        base.InitializeRowEditingInfo(row, obj);

        // Note
        row.cells[COLUMN_NOTE].ReadOnly = false;
        row.cells[COLUMN_NOTE].QuickTableEditingInfo = new TableEditingInfo
        {
            ControlType = ControlType.TextBox,
            Settings = new SettingItemString("Note", temp.empty) { ApplyOnEachInput = true }
        };

        // Step
        if (obj.StrategyId != null)
        {
            row.cells[COLUMN_STEP].ReadOnly = false;
            row.cells[COLUMN_STEP].QuickTableEditingInfo = null;
        }
        else
        {
            row.cells[COLUMN_STEP].ReadOnly = false;
            row.cells[COLUMN_STEP].QuickTableEditingInfo = new TableEditingInfo
            {
                ControlType = ControlType.TextBox,
                Settings = new SettingItemDouble("Quantity", 0, 0)
                {
                    Increment = obj.Symbol.MinLot,
                    DecimalPlaces = CoreMath.GetValuePrecision((decimal)obj.Symbol.MinLot),
                    UseTradingNumeric = true,
                }
            };
        }

        // Action 1
        row.cells[COLUMN_ACTION_BUTTONS_1].ReadOnly = false;
        // Each row's button colour is copied from buttonAction. ButtonAction_ButtonColorChanged
        // copies it again whenever a colour changes.
        row.cells[COLUMN_ACTION_BUTTONS_1].QuickTableEditingInfo = new TableEditingInfo
        {
            ControlType = ControlType.Button,
            ButtonColor = this.buttonAction[0].ButtonColor,
        };
        // Action 2
        row.cells[COLUMN_ACTION_BUTTONS_2].ReadOnly = false;
        row.cells[COLUMN_ACTION_BUTTONS_2].QuickTableEditingInfo = new TableEditingInfo
        {
            ControlType = ControlType.Button,
            ButtonColor = this.buttonAction[1].ButtonColor,
        };

        // Action 3
        row.cells[COLUMN_ACTION_BUTTONS_3].ReadOnly = false;
        row.cells[COLUMN_ACTION_BUTTONS_3].QuickTableEditingInfo = new TableEditingInfo
        {
            ControlType = ControlType.Button,
            ButtonColor = this.buttonAction[2].ButtonColor,
        };

        // Quantity
        if (obj.StrategyId != null)
        {
            row.cells[COLUMN_QUANTITY].ReadOnly = false;
            row.cells[COLUMN_QUANTITY].QuickTableEditingInfo = null;
        }

        // Side
        if (obj.StrategyId != null)
        {
            row.cells[COLUMN_SIDE].ReadOnly = false;
            row.cells[COLUMN_SIDE].QuickTableEditingInfo = null;
        }

        // Attaches the processor's runtime row for this request, when one exists, as the item's
        // AdditionalInfo.
        if (row.item is OptionAnalyticsPanelItem optionAnalyticsPanleRow)
        {
            var runtimeInfo = this.watchlistProcessor.GetRowForRequest(obj.UniqueIdHash);
            if (runtimeInfo != null)
            {
                optionAnalyticsPanleRow.AdditionalInfo = runtimeInfo;
            }
        }

        // Subscribe
        row.cells[COLUMN_SUBSCRIBE].ReadOnly = false;
        // The subscribe and book cells are editable but have no per-row editor. Their buttons
        // exist only on group rows.
        row.cells[COLUMN_SUBSCRIBE].QuickTableEditingInfo = null;

        // Book
        row.cells[COLUMN_BOOK].ReadOnly = false;
        row.cells[COLUMN_BOOK].QuickTableEditingInfo = null;
    }

    /// <summary>
    /// Group-row captions. The action columns show the localized button codes, subscribe and book
    /// show upper-cased localized labels, and step shows a fixed label.
    /// </summary>
    protected override object PositionsTable_GetValueForGroupRowEditingInfo(TableGroupRow groupRow, int columnIndex)
    {
        if (COLUMN_ACTION_BUTTONS_1 == columnIndex)
            return this.buttonAction[0].LocalizedCode;
        else if (COLUMN_ACTION_BUTTONS_2 == columnIndex)
            return this.buttonAction[1].LocalizedCode;
        else if (COLUMN_ACTION_BUTTONS_3 == columnIndex)
            return this.buttonAction[2].LocalizedCode;
        else if (COLUMN_SUBSCRIBE == columnIndex)
            return loc._(LOC_Subscribe, null, Instrument).ToUpper();
        else if (COLUMN_BOOK == columnIndex)
            return loc._(LOC_Credit, null, Instrument).ToUpper();
        else if (COLUMN_STEP == columnIndex)
            return LOC_STEP_1;

        return base.PositionsTable_GetValueForGroupRowEditingInfo(groupRow, columnIndex);
    }

    /// <summary>
    /// Action buttons appear only in groups that contain a strategy item. Subscribe, book and step
    /// are always allowed. Quantity is allowed only when the group value equals temp.strategy.
    /// </summary>
    protected override bool PositionsTable_AllowGroupRowEditingInfo(TableGroupRow groupRow, int columnIndex)
    {
        if (COLUMN_ACTION_BUTTONS_1 == columnIndex || COLUMN_ACTION_BUTTONS_2 == columnIndex || COLUMN_ACTION_BUTTONS_3 == columnIndex)
            return GetGroupStrategyPaperRows(groupRow.GroupValue).Any(x => x.IsStrategyItem);
        else if (COLUMN_SUBSCRIBE == columnIndex)
            return true;
        else if (COLUMN_BOOK == columnIndex)
            return true;
        else if (COLUMN_STEP == columnIndex)
            return true;
        else if (COLUMN_QUANTITY == columnIndex)
            return groupRow.GroupValue == temp.strategy;

        return base.PositionsTable_AllowGroupRowEditingInfo(groupRow, columnIndex);
    }
    #endregion Override Methods


    /// <summary>
    /// The lock menu item and the toolbar lock button both flip the same flag.
    /// </summary>
    void OptionWatchlistPanel_OnLockWatchlist(NativeMenuItem item)
    {
        LockWatchlist = !LockWatchlist;
    }

    /// <summary>
    /// Opens the symbol selection plugin, as the toolbar subscribe button does.
    /// </summary>
    void OptionWatchlistPanel_OnSubscribeWatchlist(NativeMenuItem item)
    {
        UpdateSymbolPrice();
    }

    /// <summary>
    /// Places each distinct strategy among the selected requests exactly once. For example, three
    /// selected legs of one strategy give one PlaceStrategy call.
    /// </summary>
    private void OptionWatchlistPanel_OnSubscribeStrategy(NativeMenuItem item)
    {
        //place strategy
        var req = GetSelectedStrategyRequests()
            .Select(x => x.StrategyId)
            .Distinct()
            .ToList();
        if (req.Count > 0)
        {
            foreach (var id in req)
            {
                this.watchlistProcessor?.PlaceStrategy(id);
            }
        }
    }

    /// <summary>
    /// Cancels the current token and clears the processor's strategy groups.
    /// </summary>
    void OptionWatchlistPanel_OnAnalyseStrategy(NativeMenuItem item)
    {
        execMethodCancellationTokenResource();
        Processor?.ClearStrategyGroups();
    }

    void OptionWatchlistPanel_OnSettingsHandler()
    {
        ShowPanelSettings(LOC_Option_watchlist, null);
    }

    void TbrLock_OnMouseClick(ToolBarRendererBaseItem item)
    {
        LockWatchlist = !LockWatchlist;
    }

    void TbrSubscribeSymbols_OnMouseClick(ToolBarRendererBaseItem item)
    {
        UpdateSymbolPrice();
    }

    /// <summary>
    /// Copies the current colours onto every row that has button editing info, then repaints.
    /// Exceptions are logged instead of thrown back into the event raiser.
    /// </summary>
    private void ButtonAction_ButtonColorChanged()
    {
        try
        {
            foreach (var row in this.PositionsTable.RowsArray)
            {
                if (row.cells[COLUMN_ACTION_BUTTONS_1].QuickTableEditingInfo != null)
                    row.cells[COLUMN_ACTION_BUTTONS_1].QuickTableEditingInfo.ButtonColor = this.buttonAction[0].ButtonColor;
                if (row.cells[COLUMN_ACTION_BUTTONS_2].QuickTableEditingInfo != null)
                    row.cells[COLUMN_ACTION_BUTTONS_2].QuickTableEditingInfo.ButtonColor = this.buttonAction[1].ButtonColor;
                if (row.cells[COLUMN_ACTION_BUTTONS_3].QuickTableEditingInfo != null)
                    row.cells[COLUMN_ACTION_BUTTONS_3].QuickTableEditingInfo.ButtonColor = this.buttonAction[2].ButtonColor;
            }

            this.PositionsTable.BGIsDirty();
        }
        catch (Exception ex)
        {
            Core.Instance.Loggers.Log(ex);
        }
    }

    /// <summary>
    /// Refreshes every item so the new button captions are shown. Failures are logged.
    /// </summary>
    private void ButtonAction_ButtonTextChanged()
    {
        try
        {
            this.PositionsTable.UpdateAllItems();
            this.PositionsTable?.BGIsDirty();
        }
        catch (Exception ex)
        {
            Core.Instance.Loggers.Log(ex);
        }
    }

    /// <summary>
    /// Recomputes, row by row, whether each action button is drawn, because a new code can change
    /// its trading requirement.
    /// </summary>
    private void ButtonAction_CodeChanged()
    {
        try
        {
            for (int i = 0; i < this.PositionsTable.RowsArray.Count; i++)
            {
                UpdateActionButtonsState(this.PositionsTable.RowsArray[i]);
            }

            this.PositionsTable.BGIsDirty();
        }
        catch (Exception ex)
        {
            Core.Instance.Loggers.Log(ex);
        }
    }


    #region Send Symbol
    /// <summary>
    /// Send symbols to watchlist panel
    /// </summary>
    /// <param name="symbols"></param>
    void OptionWatchlistPanel_OnDoDragDrop(Symbol[] symbols)
    {
        // The whole batch runs as one queued action. Each symbol is resolved again through Core
        // and becomes a request for one MinLot with a market order type when one exists. Options
        // are priced at Ask for Buy and Bid for Sell, other symbols at Last, and a NaN price
        // becomes 0. Progress reads like "…3/5…".
        this.actionBufferedProcessor.Push(() =>
        {
            for (int i = 0; i < symbols.Length; i++)
            {
                ProcessingText = loc._(LOC_Subscribing, null, Instrument) + "..." + (i + 1) + "/" + symbols.Length + "...";
                var request = new PaperModifyRequest { Symbol = Core.Instance.GetSymbol(symbols[i].CreateInfo()) };
                request.Quantity = request.Symbol.MinLot;
                request.TradingQuantity = request.Symbol.MinLot;
                request.Side = OptionsHelper.GetSideByQuantity(request.Quantity);

                // OrderTypeId stays null when the symbol offers no market order type.
                request.OrderTypeId = request.Symbol.GetAlowedOrderTypes(OrderTypeUsage.Order)?.FirstOrDefault(c => c.Behavior == OrderTypeBehavior.Market)?.Id;
                if (request.Symbol.SymbolType == SymbolType.Options)
                {
                    request.Price = request.Side == Side.Buy ? request.Symbol.Ask : request.Symbol.Bid;
                }
                else
                {
                    request.Price = request.Symbol.Last;
                }

                if (double.IsNaN(request.Price))
                {
                    request.Price = 0.0;
                }

                Processor?.ProcessRequestManageProcess(request);
            }
            UpdateTitle();

            // The progress text is cleared only when no other batch is waiting, so a queued batch
            // keeps its own progress visible.
            if(this.actionBufferedProcessor.QueueDepth == 0)
                ProcessingText = string.Empty;
        });
    }

    /// <summary>
    /// Cancels the current source and puts a fresh one in place, so later work starts with an
    /// uncancelled token.
    /// </summary>
    private void execMethodCancellationTokenResource()
    {
        this.cancellationTokenSource?.Cancel();
        this.cancellationTokenSource = new CancellationTokenSource();
    }

    /// <summary>
    /// When rows are dragged out, each panel item becomes a copy of its request with a freshly
    /// resolved symbol and cleared StrategyId and TestRealTableRowId. Dropped rows therefore arrive
    /// as standalone requests, and any other data is left out.
    /// </summary>
    void OptionWatchlistPanel_OnDoDragDrop(object[] data)
    {
        var symbols = new List<object>();
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i] is OptionAnalyticsPanelItem row)
                symbols.Add(new PaperModifyRequest(row.Request) { Symbol = Core.Instance.GetSymbol(row.Request.Symbol.CreateInfo()), StrategyId = null, TestRealTableRowId = null });
        }
        base.DoDragDrop(symbols.ToArray());
    }

    /// <summary>
    /// Ignored while locked or when there is no data. Requests dragged from a panel table go
    /// straight to the processor, while symbols from other sources are collected and queued as one
    /// batch.
    /// </summary>
    public override void OnDragDrop(NativeDragEventArgs ev)
    {
        if (LockWatchlist)
            return;

        if (ev.Data == null)
            return;

        var symbols = new List<Symbol>();
        for (int i = 0; i < ev.Data.Length; i++)
        {
            var data = ev.Data[i];
            if (data is PaperModifyRequest request && request.Symbol != null) // drop from internal
            {
                Processor.ProcessRequestManageProcess(request);
                continue;
            }
            if (data is ICurrentSymbol iSymbol && iSymbol.CurrentSymbol != null) // drop from external
            {
                symbols.Add(iSymbol.CurrentSymbol);
            }
        }

        if (symbols.Count > 0)
        {
            OptionWatchlistPanel_OnDoDragDrop(symbols.ToArray());
        }
    }

    /// <summary>
    /// Extends the base list with requests and symbol holders, the two kinds that OnDragDrop
    /// understands.
    /// </summary>
    protected override List<Type> DragDropSupportedTypes
    {
        get
        {
            var types = base.DragDropSupportedTypes;
            types.Add(typeof(PaperModifyRequest));
            types.Add(typeof(ICurrentSymbol));
            return types;
        }
    }
    #endregion Send Symbol


    #region Update Symbol Price
    /// <summary>
    /// Opens the selection plugin asynchronously on the window's thread.
    /// </summary>
    private void UpdateSymbolPrice()
    {
        Window.InvokeAsync(InternalUpdateSymbolPrice);
    }

    /// <summary>
    /// A button is drawn when placing orders is allowed for the symbol, or when it does not require
    /// trading and the symbol is not Fake. The symbol defaults to the row item's CurrentSymbol and
    /// is dereferenced, as is each action cell's editing info.
    /// </summary>
    private void UpdateActionButtonsState(TableRow row, Symbol symbol = null)
    {
        if (symbol == null)
        {
            if (row.item is OptionAnalyticsPanelItem optionAnalyticsPanleRow)
                symbol = optionAnalyticsPanleRow.CurrentSymbol;
        }

        bool isTradingAllowed = TradingOperations.IsAllowed(TradingOperation.PlaceOrder, new TradingOperationParameters { Symbol = symbol }).Status == TradingOperationStatus.Allowed;
        row.cells[COLUMN_ACTION_BUTTONS_1].QuickTableEditingInfo.IsDrawControl = (!this.buttonAction[0].RequireTradingAllowed && symbol.State != BusinessObjectState.Fake) | isTradingAllowed;
        row.cells[COLUMN_ACTION_BUTTONS_2].QuickTableEditingInfo.IsDrawControl = (!this.buttonAction[1].RequireTradingAllowed && symbol.State != BusinessObjectState.Fake) | isTradingAllowed;
        row.cells[COLUMN_ACTION_BUTTONS_3].QuickTableEditingInfo.IsDrawControl = (!this.buttonAction[2].RequireTradingAllowed && symbol.State != BusinessObjectState.Fake) | isTradingAllowed;
    }

    /// <summary>
    /// Opens the selection plugin 5 px right of and 55 px below the window's top-left corner, in
    /// multiple-selection mode with empty prompt text. Chosen symbols come back through OpenSymbol.
    /// </summary>
    private bool InternalUpdateSymbolPrice()
    {
        Action<IList<Symbol>> symbolAction = OpenSymbol;

        Rectangle bounds = Window.Bounds;

        Point position = new Point(bounds.Left + 5, bounds.Top + 55);

        PluginParameters args = new PluginParameters()
            .Add(PluginAttribute.SymbolSelectedAction, symbolAction)
            .Add(PluginAttribute.Position, NativeWindowDefaultPositionType.Custom)
            .Add(PluginAttribute.PositionCoordinates, position)
            .Add(PluginAttribute.SelectionPanelText, string.Empty)
            .Add(PluginAttribute.SelectionMode, SelectionMode.Multiple);

        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = "Option.Watchlist.Selection",
            Parameters = args
        });

        return true;
    }

    /// <summary>
    /// A null selection is ignored. Otherwise the symbols follow the same queued path as an
    /// external drop.
    /// </summary>
    private void OpenSymbol(IList<Symbol> symbols)
    {
        if (symbols == null)
            return;

        OptionWatchlistPanel_OnDoDragDrop(symbols.ToArray());
    }

    /// <summary>
    /// Filter for the base panel's data objects, which passes only Position instances.
    /// </summary>
    private bool OnDataObject(object obj)
    {
        if (obj is not Position)
            return false;
        return true;
    }

    /// <summary>
    /// Scans every table row and keeps the panel items whose group column value, as a string,
    /// equals groupValue. Each call rescans the whole table, and an empty list comes back when
    /// nothing matches.
    /// </summary>
    private List<OptionAnalyticsPanelItem> GetGroupStrategyPaperRows(string groupValue)
    {
        var rows = new List<OptionAnalyticsPanelItem>();
        foreach (var row in this.PositionsTable.RowsArray)
            if (row is TableRow tableRow)
                if (tableRow.item is OptionAnalyticsPanelItem optionAnalyticsPanleRow)
                    if (optionAnalyticsPanleRow.GetCellValue(this.ColumnsIds.GroupColumnId).Item1.ToString() == groupValue)
                        rows.Add(optionAnalyticsPanleRow);
        return rows;
    }
    #endregion Update Symbol Price
}
