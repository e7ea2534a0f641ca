/*
 * Hosts a trading-platform panel with a table of paper (test) option orders and real account
 * positions, grouped by strategy, plus a toolbar. Initialize must run before Processor is
 * assigned, because the Processor setter hands the processor to the table it creates. After that,
 * the processor's add, modify and remove events create, refresh and delete paper rows. The
 * platform core's position events do the same for real positions. Table edits, button clicks and
 * context-menu actions change the requests and pass them back through the processor, mostly on
 * background tasks. The button and menu states are recomputed from the current requests and the
 * current selection.
 */
using global::OptionAnalyticsPanel.Business;
using global::OptionAnalyticsPanel.InnerRenderers.Items;
using global::OptionAnalyticsPanel.Rows;
using global::OptionAnalyticsPanel.Common;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

namespace OptionAnalyticsPanel.AdditionalScreens
{
    /// <summary>
    /// Panel plugin that keeps the table rows in step with the processor's paper requests and the
    /// account's positions. It turns table edits and clicks into request changes or order actions.
    /// </summary>
    public class OptionAnalyticsPositionsPanel : Plugin
    {
        #region Properties

        /// <summary>
        /// Backing field for CurrentSymbol. Each time it is set, the toolbar button states are
        /// refreshed.
        /// </summary>
        private Symbol currentSymbol;
        private Account currentAccount;
        /// <summary>
        /// Height in pixels reserved at the top of the panel for the toolbar. OnLayoutUpdated uses
        /// it both for the toolbar height and as the extra top margin of the table.
        /// </summary>
        protected const int MAIN_TOOLBAR_HEIGHT = 30;

        /// <summary>
        /// Fixed column positions used where ColumnsIds is not consulted: total formatting, total
        /// flags, group-row editors and the paper-analysis and position Place cells. They index
        /// straight into PositionsTable.columns and row cells, so they must line up with the
        /// columns that InitializeTable creates.
        /// </summary>
        private const int SideColumnIndex = 6;
        private const int QuantityColumnIndex = 7;
        private const int OpenCostColumnIndex = 8;
        private const int CloseCostColumnIndex = 9;
        private const int OpenClearPriceColumnIndex = 10;
        private const int DesiredFillColumnIndex = 11;
        private const int DifferenceColumnIndex = 12;
        /// <summary>
        /// BuyColumnIndex through RewardColumnIndex form the contiguous range 25 to 29.
        /// PositionsTable_TableFormatTotal formats every total in that range as a volume.
        /// </summary>
        private const int BuyColumnIndex = 25;
        private const int SellColumnIndex = 26;
        private const int NetColumnIndex = 27;
        private const int RiskColumnIndex = 28;
        private const int RewardColumnIndex = 29;
        private const int AnalyzeColumnIndex = 31;
        private const int PlaceColumnIndex = 32;
        private const int RemoveColumnIndex = 33;

        /// <summary>
        /// Created in Initialize. Every handler below reads it, and the Processor setter writes
        /// into it, so nothing here works before Initialize has run.
        /// </summary>
        internal PaperPositionsTable PositionsTable;
        /// <summary>
        /// Column ids and Has* flags consulted by the edit, button and group-row handlers. This is
        /// separate from the fixed index constants above.
        /// </summary>
        internal OptionColumnsLayout ColumnsIds = new OptionColumnsLayout();
        private ToolBarRenderer topToolBar;
        private ToolBarRendererButtonItem addUnderlierButton;
        private ToolBarRendererButtonItem addSeriesButton;
        private ToolBarRendererButtonItem removeAllButton;
        private ToolBarRendererButtonItem placeAllButton;
        private ToolBarRendererButtonItem closeAllPositionsButton;
        private OptionAnalyticsProcessor processor;
        /// <summary>
        /// Context-menu items kept as fields so that Localize can set their texts and
        /// UpdateContextItemsState can enable, show or check them before each display.
        /// </summary>
        protected NativeMenuItem removeStrategyMenuItem, createCustomStrategyMenuItem, excludeFromStrategyMenuItem, ungroupStrategyMenuItem, removePaperMenuItem, analysePaperMenuItem;
        private NativeMenuItem closePositionsContextMenuItem;
        /// <summary>
        /// Localized group titles, filled by Localize and returned by GetPositionGroupName. They
        /// stay null until Localize has run.
        /// </summary>
        private string orderSeriesTitle;
        private string marketGroupTitle;

        /// <summary>
        /// Registration data for the platform: plugin name, folder, localized title key and a panel
        /// window whose browser is used on mouse-over.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = OptionAnalyticsConstants.PAPER_POSITIONS_PLUGIN_NAME,
                FolderName = OptionAnalyticsConstants.PLUGIN_FOLDER_NAME,
                Title = loc.key(OptionAnalyticsConstants.PLUGIN_TITLE),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
                {
                    BrowserUsageType = BrowserUsageType.MouseOver
                }
            };
        }

        /// <summary>
        /// Setting the symbol re-evaluates the toolbar, because the add-underlier button depends on
        /// it being non-null and not in the Fake state.
        /// </summary>
        public override Symbol CurrentSymbol
        {
            get => currentSymbol;
            set
            {
                currentSymbol = value;
                UpdateAddStrategyButtonState();
            }
        }
        public override Account CurrentAccount { get => currentAccount; set => currentAccount = value; }
        protected override ToolBarRenderer TopToolBar => topToolBar;
        /// <summary>
        /// Swapping the processor first detaches this panel's three handlers from the previous
        /// processor, so one panel never reacts to two processors. It then hands the new one to the
        /// table and attaches the handlers to it.
        /// </summary>
        public OptionAnalyticsProcessor Processor
        {
            get => processor;
            set
            {
                if (processor != null)
                {
                    processor.OnRequestAdded -= OnRequestAdded;
                    processor.OnRequestModified -= OnRequestModified;
                    processor.OnRequestRemoved -= OnRequestRemoved;
                }

                processor = value;
                PositionsTable.PaperPositionsProcessor = value;
                processor.OnRequestAdded += OnRequestAdded;
                processor.OnRequestModified += OnRequestModified;
                processor.OnRequestRemoved += OnRequestRemoved;
            }
        }

        /// <summary>
        /// Virtual switch that subclasses can turn off to drop the real-positions part. It gates
        /// the core position subscriptions, the position loading in Populate and the unsubscription
        /// in Dispose.
        /// </summary>
        protected virtual bool ShowPositionGroup => true;
        #endregion Properties

        /// <summary>
        /// Builds the table, its columns, event hooks and context menu, then the toolbar and its
        /// buttons. Menu texts and tooltips are left empty here and filled later by Localize.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            PositionsTable = new PaperPositionsTable(Window.CreateRenderingControl(OptionAnalyticsConstants.POSITIONS_TABLE_CONTROL_NAME), Window.ClipboardManager);
            // Columns are set up before grouping and sorting are configured, because GroupIndex
            // refers to a column id from ColumnsIds.
            InitializeTableColumns();

            PositionsTable.ShowTotal = true;
            PositionsTable.GroupIndex = ColumnsIds.GroupColumnId;
            PositionsTable.SortIndex = 0;
            PositionsTable.DefaultExpandGroupRow = true;
            PositionsTable.ContextMenuReady += ShowContextMenu;
            PositionsTable.HeaderContextMenuReady += ShowHeaderContextMenu;
            PositionsTable.AfterEditItem += PositionsTable_AfterEditItem;
            PositionsTable.AfterButtonItem += PositionsTable_AfterButtonItem;
            PositionsTable.FormatGroup += GetPositionGroupName;
            PositionsTable.TableFormatTotal += PositionsTable_TableFormatTotal;
            PositionsTable.AfterGroupRowButtonItem += PositionsTable_AfterGroupRowButtonItem;
            PositionsTable.AllowGroupRowEditingInfo += PositionsTable_AllowGroupRowEditingInfo;
            PositionsTable.ProcessCellValueBeforeEdit += PositionsTable_ProcessCellValueBeforeEdit;
            PositionsTable.GetValueForGroupRowEditingInfo += PositionsTable_GetValueForGroupRowEditingInfo;

            // The menu items are added in display order: close positions, separator, the four
            // strategy actions, separator, analyse (a checkable toggle) and remove paper.
            PositionsTable.ContextMenuItems.Add(closePositionsContextMenuItem = new NativeMenuItem
            {
                Action = ClosePositionsHandler,
            });

            PositionsTable.ContextMenuItems.Add(new NativeMenuSeparator());

            PositionsTable.ContextMenuItems.Add(createCustomStrategyMenuItem = new NativeMenuItem
            {
                Action = CreateCustomStrategyHandler,
            });

            PositionsTable.ContextMenuItems.Add(excludeFromStrategyMenuItem = new NativeMenuItem
            {
                Action = ExcludeFromStrategy,
            });

            PositionsTable.ContextMenuItems.Add(ungroupStrategyMenuItem = new NativeMenuItem
            {
                Action = UngroupStrategyHandler,
            });

            PositionsTable.ContextMenuItems.Add(removeStrategyMenuItem = new NativeMenuItem
            {
                Action = RemoveStrategyHandler
            });

            PositionsTable.ContextMenuItems.Add(new NativeMenuSeparator());

            PositionsTable.ContextMenuItems.Add(analysePaperMenuItem = new NativeMenuItem
            {
                IsCheckable = true,
                Action = AnalyseTestPaperHandler,
            });

            PositionsTable.ContextMenuItems.Add(removePaperMenuItem = new NativeMenuItem
            {
                Action = RemoveTestPaperHandler,
            });

            PositionsTable.OnSettingsContextMenuClick += PositionsTable_OnSettingsContextMenuClick;

            topToolBar = new ToolBarRenderer(Window.CreateRenderingControl(OptionAnalyticsConstants.POSITIONS_TOOLBAR_CONTROL_NAME));
            topToolBar.Initialize();
            // Top, left and right padding of 5 and no bottom padding, so the buttons sit in the
            // 30-pixel strip above the table.
            topToolBar.Padding = new NativeThickness(5, 5, 5, 0);

            // The underlier and series buttons are aligned left. Place-all, remove-all and
            // close-all are aligned right, with separators between the groups. All of them start
            // disabled (see GetToolButton).
            topToolBar.AddItem(addUnderlierButton = GetToolButton(loc.key(OptionAnalyticsConstants.PLUGIN_TOOLBAR_ADD_UNDERLIER), ToolBarRendererBaseItemHorizontalAligment.Left));
            topToolBar.AddItem(new ToolBarRendererSeparatorItem { Padding = 5, Size = 20, StartCoord = 5 });
            topToolBar.AddItem(addSeriesButton = GetToolButton(loc.key(OptionAnalyticsConstants.PLUGIN_TOOLBAR_ADD_SERIES), ToolBarRendererBaseItemHorizontalAligment.Left));
            topToolBar.AddItem(placeAllButton = GetToolButton(loc.key(OptionAnalyticsConstants.PLUGIN_TOOLBAR_PLACE_ALL), ToolBarRendererBaseItemHorizontalAligment.Right, ToolBarRendererButtonItemColorStyle.White));
            topToolBar.AddItem(removeAllButton = GetToolButton(loc.key(OptionAnalyticsConstants.PLUGIN_TOOLBAR_REMOVE_ALL), ToolBarRendererBaseItemHorizontalAligment.Right));
            topToolBar.AddItem(new ToolBarRendererSeparatorItem { Padding = 5, Size = 20, StartCoord = 5, HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Right });
            topToolBar.AddItem(closeAllPositionsButton = GetToolButton(loc.key(OptionAnalyticsConstants.PLUGIN_TOOLBAR_CLOSE_ALL_POSITIONS), ToolBarRendererBaseItemHorizontalAligment.Right));

            addUnderlierButton.OnMouseClick += toolbarAddUnderlierClick;
            addSeriesButton.OnMouseClick += toolbarAddSeriesClick;
            removeAllButton.OnMouseClick += toolbarRemoveAllClick;
            placeAllButton.OnMouseClick += toolbarPlaceAllClick;
            closeAllPositionsButton.OnMouseClick += toolbarCloseAllPositionsClick;

            // Core position events are only followed when the panel shows the real-positions
            // group. Dispose removes them under the same condition.
            if (ShowPositionGroup)
            {
                Core.Instance.PositionAdded += Instance_PositionAdded;
                Core.Instance.PositionRemoved += Instance_PositionRemoved;
            }
        }

        /// <summary>
        /// Reloads real positions from the core when the position group is shown, then refreshes
        /// the toolbar states. Paper rows are not touched here; they arrive through the processor
        /// events.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            if (ShowPositionGroup)
            {
                // The expand state of the groups is saved before ClearAll and drawing is suspended
                // during the rebuild. This way the user's expanded or collapsed groups survive,
                // and the table does not redraw once per added row.
                PositionsTable.SaveGroupsState();
                PositionsTable.SuspendDrawing = true;
                PositionsTable.ClearAll();

                foreach (var position in Core.Instance.Positions)
                {
                    // A position is added only when a DataObjectFilter exists and accepts it. With
                    // no filter set, no real positions are shown at all.
                    if (DataObjectFilter != null && DataObjectFilter(position))
                    {
                        var row = PositionsTable.AddItem(GetPositionTableItem(position));
                        if (row != null)
                            InitializeRowEditingInfo(row, position);
                    }
                }

                // Regrouping happens once, after every row is in. Drawing is then resumed before
                // Resort, so the final order is drawn in a single pass.
                PositionsTable.Regroup();
                PositionsTable.SuspendDrawing = false;
                PositionsTable.Resort();
            }

            UpdateAddStrategyButtonState();
            UpdateClosePositionsButtonState();
        }

        /// <summary>
        /// Merges the base plugin settings with the table's own settings on read. On write, the
        /// same list goes to both, and each side picks out what it needs.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;
                settings.AddRange(PositionsTable.Settings);

                return settings;
            }
            set
            {
                base.Settings = value;
                PositionsTable.Settings = value;
            }
        }

        /// <summary>
        /// Pushes the table down by MAIN_TOOLBAR_HEIGHT when the toolbar is visible, so the two do
        /// not overlap. The toolbar itself is pinned to the top with that fixed height.
        /// </summary>
        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();

            if (PositionsTable != null)
            {
                PositionsTable.Layout.Margin = NonClientMargin
                    .AddTop(ShowToolBar ? MAIN_TOOLBAR_HEIGHT : 0);
            }


            if (topToolBar != null && ShowToolBar)
            {
                topToolBar.Layout.Margin = NonClientMargin;
                topToolBar.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                topToolBar.Layout.Height = MAIN_TOOLBAR_HEIGHT;
            }
        }

        /// <summary>
        /// Fills every tooltip, menu text and group title in the current language. The null checks
        /// let this run before Initialize has created the controls.
        /// </summary>
        public override void Localize()
        {
            base.Localize();

            if (addUnderlierButton != null)
                addUnderlierButton.Tooltip = loc._(OptionAnalyticsConstants.PLUGIN_TOOLTIP_ADD_UNDERLIER_BUTTON, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY);

            if (placeAllButton != null)
                placeAllButton.Tooltip = loc._(OptionAnalyticsConstants.PLUGIN_TOOLTIP_PLACE_ALL_BUTTON, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY);

            if (removeAllButton != null)
                removeAllButton.Tooltip = loc._(OptionAnalyticsConstants.PLUGIN_TOOLTIP_REMOVE_ALL_BUTTON, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY);

            if (closeAllPositionsButton != null)
                closeAllPositionsButton.Tooltip = loc._(OptionAnalyticsConstants.PLUGIN_TOOLTIP_CLOSE_ALL_POSITIONS_BUTTON, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY);

            if (closePositionsContextMenuItem != null)
                closePositionsContextMenuItem.Text = loc._(OptionAnalyticsConstants.PLUGIN_CONTEXT_MENU_CLOSE_POSITIONS, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY);

            if (removeStrategyMenuItem != null)
                removeStrategyMenuItem.Text = loc._(OptionAnalyticsConstants.PLUGIN_CONTEXT_MENU_REMOVE_STRATEGY, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY);

            if (createCustomStrategyMenuItem != null)
                createCustomStrategyMenuItem.Text = loc._(OptionAnalyticsConstants.PLUGIN_CONTEXT_MENU_CREATE_CUSTOM_STRATEGY, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY);

            if (excludeFromStrategyMenuItem != null)
                excludeFromStrategyMenuItem.Text = loc._(OptionAnalyticsConstants.PLUGIN_CONTEXT_MENU_EXCLUDE_FROM_STRATEGY, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY);

            if (ungroupStrategyMenuItem != null)
                ungroupStrategyMenuItem.Text = loc._(OptionAnalyticsConstants.PLUGIN_CONTEXT_MENU_UNGROUP_STRATEGY, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY);

            if (analysePaperMenuItem != null)
                analysePaperMenuItem.Text = loc._(OptionAnalyticsConstants.PLUGIN_CONTEXT_MENU_ANALYZE, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY);

            if (removePaperMenuItem != null)
                removePaperMenuItem.Text = loc._(OptionAnalyticsConstants.PLUGIN_CONTEXT_MENU_REMOVE_PAPER, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY);

            orderSeriesTitle = loc._(OptionAnalyticsConstants.PLUGIN_ORDERS_SERIES_GROUP_NAME, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY);
            marketGroupTitle = loc._(OptionAnalyticsConstants.PLUGIN_MARKET_GROUP_NAME, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY);
        }

        /// <summary>
        /// Forwards the platform's periodic async tick so the table can refresh its live values.
        /// </summary>
        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();

            if (PositionsTable != null)
            {
                PositionsTable.OnTickAsync();
            }
        }

        /// <summary>
        /// The abbreviation and lots flags are static on GreeksTableItem, so they apply to every
        /// table using that item type, not just this one. All items are then redrawn with the new
        /// formatting.
        /// </summary>
        public override void UpdateSettings()
        {
            base.UpdateSettings();

            global::OptionAnalyticsPanel.Columns.AbstractTabularColumns.GreeksTableItem.AbbreviateVolumes = (bool)Application.Instance.Settings.GetSettingValue(OptionAnalyticsConstants.PLUGIN_SETTINGS_ABBREVIATE_VOLUMES);
            global::OptionAnalyticsPanel.Columns.AbstractTabularColumns.GreeksTableItem.DisplayQuantityInLots = (bool)Application.Instance.Settings.GetSettingValue(OptionAnalyticsConstants.PLUGIN_SETTINGS_DISPLAY_QUANTITY_IN_LOTS);

            PositionsTable.UpdateAllItems(true);
        }

        /// <summary>
        /// Item states are recomputed from the current selection right before the base class shows
        /// the menu, so they never reflect an earlier selection.
        /// </summary>
        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            UpdateContextItemsState();
            base.ShowContextMenu(contextMenu);
        }

        /// <summary>
        /// Selected rows are split three ways: paper requests, paper requests that belong to a
        /// strategy (non-null StrategyId), and real positions. Each menu item is enabled or shown
        /// according to which of these sets is non-empty.
        /// </summary>
        protected virtual void UpdateContextItemsState()
        {
            var selectedRequests = GetSelectedRequests();
            var selectedStrategyRequests = GetSelectedStrategyRequests();
            var selectedPositions = GetSelectedMarketPositionItems();

            // The close item is only visible while at least one real position row is selected.
            closePositionsContextMenuItem.Visible = closePositionsContextMenuItem.Enabled = selectedPositions.Count > 0;
            removeStrategyMenuItem.Enabled = selectedStrategyRequests.Count > 0;
            excludeFromStrategyMenuItem.Enabled = selectedStrategyRequests.Count > 0;
            ungroupStrategyMenuItem.Enabled = selectedStrategyRequests.Count > 0;
            createCustomStrategyMenuItem.Enabled = selectedRequests.Count > 0;
            analysePaperMenuItem.Enabled = analysePaperMenuItem.Visible = selectedRequests.Count > 0;
            // The analyse toggle shows checked only when every selected request is already
            // selected for analysis. For example, with two selected rows of which one is analysed
            // it shows unchecked, and clicking it then analyses both.
            analysePaperMenuItem.Checked = selectedRequests.Count > 0 && selectedRequests.All(x => x.IsSelected);
            removePaperMenuItem.Enabled = removePaperMenuItem.Visible = selectedRequests.Count > 0;
        }

        /// <summary>
        /// Releases the table and toolbar, then detaches from the processor and from the core. This
        /// way neither can call back into a disposed panel.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (PositionsTable != null)
            {
                PositionsTable.HeaderContextMenuReady -= ShowHeaderContextMenu;
                PositionsTable.Dispose();
            }

            topToolBar?.Dispose();

            if (Processor != null)
            {
                processor.OnRequestAdded -= OnRequestAdded;
                processor.OnRequestModified -= OnRequestModified;
                processor.OnRequestRemoved -= OnRequestRemoved;
            }

            if (ShowPositionGroup)
            {
                Core.Instance.PositionRemoved -= Instance_PositionRemoved;
                Core.Instance.PositionAdded -= Instance_PositionAdded;
            }
        }

        /// <summary>
        /// Handles clicks on row buttons. A click on a disabled button cell is ignored. Place on a
        /// paper row sends that request; on a real position row it closes the whole position on a
        /// background task. Remove only acts on paper rows.
        /// </summary>
        protected virtual void PositionsTable_AfterButtonItem(TableItem item, int index)
        {
            if (item.QuickTableRow.cells[index].QuickTableEditingInfo.IsDisabled)
                return;

            if (ColumnsIds.PlaceColumnId == index)
            {
                if (item is PaperGroupRendererItem placedItem)
                    PlacePaper(placedItem.Request);
                else if (item is RealGroupRendererItem marketItem)
                    Task.Factory.StartNew(() =>
                    {
                        if (marketItem.DataObject is Position position)
                            ClosePosition(position);
                    });
            }
            else if (ColumnsIds.RemoveColumnId == index)
            {
                if (item is PaperGroupRendererItem removedItem)
                    RemovePaper(removedItem.Request);
            }
        }

        /// <summary>
        /// Applies an inline edit of a paper row to its request, then passes the request to
        /// ProcessRequestManageProcess so the processor takes in the change. Edits on real position
        /// rows are ignored.
        /// </summary>
        protected virtual void PositionsTable_AfterEditItem(object sender, TableItem item, int index, object value, int comboIndex)
        {
            if (item is PaperGroupRendererItem paperItem)
            {
                // A strike edit either merges this leg into another leg of the same strategy,
                // option type and expiration that already has the new strike, or swaps the row's
                // symbol for the option at that strike in the same series.
                if (ColumnsIds.StrikeColumnId == index)
                {
                    try
                    {
                        // The selector value is the SelectItem built in
                        // PositionsTable_ProcessCellValueBeforeEdit, whose Value holds the strike
                        // as a double.
                        var strike = (double)((SelectItem)value).Value;
                        var request = processor.PaperManager.Requests.FirstOrDefault(r => r.StrategyId == paperItem.Request.StrategyId && r.Symbol.StrikePrice == strike && r != paperItem.Request && r.Symbol.OptionType == paperItem.Request.Symbol.OptionType && r.Symbol.ExpirationDate == paperItem.Request.Symbol.ExpirationDate);

                        if (request != null)
                        {
                            request.Quantity += paperItem.Request.Quantity;
                            // The side is taken from the merged total; for example 2 merged into
                            // -3 gives -1 and the side follows the -1.
                            request.Side = OptionsHelper.GetSideByQuantity(request.Quantity);

                            processor.ProcessRequestManageProcess(request);

                            // After the merge, the edited leg is left with quantity 0, and its
                            // side is recomputed from that zero. It is processed separately from
                            // the leg that absorbed its quantity.
                            paperItem.Request.Quantity = 0;
                            paperItem.Request.Side = OptionsHelper.GetSideByQuantity(paperItem.Request.Quantity);
                            processor.ProcessRequestManageProcess(paperItem.Request);
                        }
                        else
                        {
                            // No leg to merge with, so the new symbol is looked up among options
                            // of the same type in the series that contains the current symbol. It
                            // is chosen by exact strike equality.
                            var newSymbol = GetOptionSymbolByServerId(paperItem.Request.Symbol, paperItem.Request.Symbol.OptionType)
                                .FirstOrDefault(x => x.StrikePrice == strike);

                            if (newSymbol != null)
                            {
                                paperItem.ReplaceSymbol(newSymbol);
                                processor.ProcessRequestManageProcess(paperItem.Request);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Core.Instance.Loggers.Log(ex);
                    }
                }
                else if (ColumnsIds.SideColumnId == index)
                {
                    try
                    {
                        // The side is only reversed when the chosen side differs from the current
                        // one. Picking the same side again sends nothing to the processor.
                        if ((Side)((SelectItem)value).Value != paperItem.Request.Side)
                        {
                            ProcessRequestSideReverseHandler(paperItem.Request);
                            processor.ProcessRequestManageProcess(paperItem.Request);
                        }
                    }
                    catch (Exception ex)
                    {
                        Core.Instance.Loggers.Log(ex);
                    }
                }

                if (ColumnsIds.QuantityColumnId == index)
                {
                    // The quantity column is checked independently of the strike and side branches
                    // above. The side then follows the sign of the new quantity (see
                    // ProcessRequestUpdateQuantity).
                    ProcessRequestUpdateQuantity(paperItem.Request, Convert.ToDouble(value));
                    processor.ProcessRequestManageProcess(paperItem.Request);
                }
                else if (ColumnsIds.OpenPriceColumnId == index)
                {
                    paperItem.Request.Price = Convert.ToDouble(value);
                    processor.ProcessRequestManageProcess(paperItem.Request);
                }
                else if (ColumnsIds.OrderTypeColumnId == index)
                {
                    // Changing the order type resets the prices to match the new type's behaviour,
                    // using the symbol's current quotes. When the symbol is missing, a quote is
                    // replaced by NaN.
                    paperItem.Request.OrderTypeId = value as string;
                    if (paperItem.Request.OrderType is not null)
                    {
                        switch (paperItem.Request.OrderType.Behavior)
                        {
                            case OrderTypeBehavior.Limit:
                                // Limit: the price is the ask for a buy and the bid otherwise, and
                                // the trigger is cleared to NaN.
                                paperItem.Request.Price = paperItem.Request.Side == Side.Buy ? paperItem.Request.Symbol?.Ask ?? double.NaN : paperItem.Request.Symbol?.Bid ?? double.NaN;
                                paperItem.Request.TriggerPrice = double.NaN;
                                break;
                            case OrderTypeBehavior.Stop:
                                paperItem.Request.Price = double.NaN;
                                // Stop: the price is cleared, and the trigger is the ask for a
                                // sell and the bid otherwise.
                                paperItem.Request.TriggerPrice = paperItem.Request.Side == Side.Sell ? paperItem.Request.Symbol?.Ask ?? double.NaN : paperItem.Request.Symbol?.Bid ?? double.NaN;
                                break;
                            case OrderTypeBehavior.StopLimit:
                                paperItem.Request.Price = paperItem.Request.Side == Side.Buy ? paperItem.Request.Symbol?.Ask ?? double.NaN : paperItem.Request.Symbol?.Bid ?? double.NaN;
                                paperItem.Request.TriggerPrice = paperItem.Request.Side == Side.Sell ? paperItem.Request.Symbol?.Ask ?? double.NaN : paperItem.Request.Symbol?.Bid ?? double.NaN;
                                break;
                            default:
                                // Any other behaviour clears both prices to NaN. When the order
                                // type id matches no order type, the prices are kept as they were.
                                paperItem.Request.Price = paperItem.Request.TriggerPrice = double.NaN;
                                break;
                        }
                    }

                    processor.ProcessRequestManageProcess(paperItem.Request);
                }
                else if (ColumnsIds.TriggerPriceColumnId == index)
                {
                    paperItem.Request.TriggerPrice = Convert.ToDouble(value);
                    processor.ProcessRequestManageProcess(paperItem.Request);
                }
                else if (ColumnsIds.AnalyzeColumnId == index)
                {
                    // The Analyze checkbox passes its new state straight to the analysis toggle.
                    // That method calls the processor itself, so there is no separate call here.
                    AnalyseTestPaperHandler(paperItem, (bool)value);
                }
            }
        }

        /// <summary>
        /// Wraps the group-row button handling so that an exception inside it is logged instead of
        /// escaping into the table's event dispatch.
        /// </summary>
        private void PositionsTable_AfterGroupRowButtonItem(TableGroupRow arg1, int arg2)
        {
            try { ProcessGroupRowButtonItemHandler(arg1, arg2); }
            catch (Exception e) { Core.Instance.Loggers.Log(e); }
        }
        /// <summary>
        /// Applies a group-row button to every paper row of that group. Side reverses each leg.
        /// Quantity opens a plus/minus menu at the mouse. Analyze toggles all legs. Remove deletes
        /// all legs on a background task. Place sends each leg.
        /// </summary>
        protected virtual void ProcessGroupRowButtonItemHandler(TableGroupRow groupRow, int columnIndex)
        {
            if (ColumnsIds.SideColumnId == columnIndex)
            {
                // Each leg's side is reversed in place by negating its quantity. The requests are
                // not passed to the processor here; only the displayed rows are refreshed.
                foreach (var child in getGroupItems(groupRow.GroupValue))
                {
                    ProcessRequestSideReverseHandler(child.Request);
                }

                PositionsTable.UpdateDisplayedRows();
            }
            else if (ColumnsIds.QuantityColumnId == columnIndex)
            {
                // The group's items are captured once, when the menu opens. The two local handlers
                // below change those same items whenever a menu entry is chosen.
                var items = getGroupItems(groupRow.GroupValue);

                var cm = new NativeContextMenu();
                cm.Items.Add(new NativeMenuItem() { Text = loc._(OptionAnalyticsConstants.PLUGIN_ADD_QUANTITY_CONTEXT_MENU_NAME, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY), Action = AddClicked, ClickType = NativeMenuClickType.Down });
                cm.Items.Add(new NativeMenuItem() { Text = loc._(OptionAnalyticsConstants.PLUGIN_LOWER_QUANTITY_CONTEXT_MENU_NAME, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY), Action = MinusClicked, ClickType = NativeMenuClickType.Down });

                // The menu opens 70 pixels above the pointer, at the pointer's horizontal
                // position.
                cm.Position = new Point(Window.Mouse.Position.X, Window.Mouse.Position.Y - 70);
                ShowContextMenu(cm);

                // Moves each non-zero quantity one unit away from zero and keeps its sign, so the
                // side does not change. For example, 2 becomes 3 and -2 becomes -3. A zero
                // quantity stays zero.
                void AddClicked(NativeMenuItem item)
                {
                    foreach (var selectedItem in items)
                    {
                        if (selectedItem.Request.Quantity > 0)
                            selectedItem.Request.Quantity++;
                        else if (selectedItem.Request.Quantity < 0)
                            selectedItem.Request.Quantity--;

                        selectedItem.OnUpdate();
                    }

                    PositionsTable.UpdateDisplayedRows();
                }

                // Moves each quantity one unit toward zero but never past plus or minus 1. For
                // example, 3 becomes 2 and -4 becomes -3, while 1, -1 and 0 stay as they are, so a
                // leg cannot flip side or vanish this way.
                void MinusClicked(NativeMenuItem item)
                {
                    foreach (var selectedItem in items)
                    {
                        if (selectedItem.Request.Quantity > 1)
                            selectedItem.Request.Quantity--;
                        else if (selectedItem.Request.Quantity < -1)
                            selectedItem.Request.Quantity++;

                        selectedItem.OnUpdate();
                    }

                    PositionsTable.UpdateDisplayedRows();
                }
            }
            else if (ColumnsIds.AnalyzeColumnId == columnIndex)
            {
                IList<PaperGroupRendererItem> btItems = getGroupItems(groupRow.GroupValue);
                // When any leg in the group is not analysed, all legs are switched on. Only when
                // every leg is already analysed are they all switched off, just like a select-all
                // checkbox.
                bool check = btItems.Any(x => !x.Request.IsSelected);
                if (btItems?.Count > 0)
                {
                    foreach (PaperGroupRendererItem item in btItems)
                    {
                        // Each leg is looked up again by the row id stored on its request, and
                        // only rows still holding a paper item are toggled.
                        TableRow row = PositionsTable.FindRow(item.Request.TestRealTableRowId);
                        if (row != null && row.item is PaperGroupRendererItem o)
                            AnalyseTestPaperHandler(o, check);
                    }
                }
            }
            else if (ColumnsIds.RemoveColumnId == columnIndex)
            {
                var removeItems = getGroupItems(groupRow.GroupValue);
                Task.Factory.StartNew(() =>
                {
                    foreach (var removeItem in removeItems)
                    {
                        processor?.Remove(removeItem.Request);
                    }
                });
            }
            else if (ColumnsIds.PlaceColumnId == columnIndex)
            {
                var placeItems = getGroupItems(groupRow.GroupValue);
                if (placeItems != null)
                {
                    // The legs are sent in order of their Side value, each through PlacePaper,
                    // which starts its own background task.
                    foreach (var item in placeItems.OrderBy(x => x.Request.Side))
                        PlacePaper(item.Request);
                }
            }
        }

        /// <summary>
        /// Negates the quantity and derives the side from the new sign. For example, 3 becomes -3
        /// with the side taken from -3. A zero quantity stays zero.
        /// </summary>
        protected virtual void ProcessRequestSideReverseHandler(PaperModifyRequest request)
        {
            request.Quantity *= -1;
            request.Side = OptionsHelper.GetSideByQuantity(request.Quantity);
        }

        /// <summary>
        /// Stores the edited quantity and derives the side from its sign, so a negative entry also
        /// changes the side.
        /// </summary>
        protected virtual void ProcessRequestUpdateQuantity(PaperModifyRequest request, double value)
        {
            request.Quantity = Convert.ToDouble(value);
            request.Side = OptionsHelper.GetSideByQuantity(request.Quantity);
        }

        /// <summary>
        /// Decides whether a group row shows its editor in a column. Side, Quantity, Remove and
        /// Analyze need a group other than the real-positions group with more than one child row.
        /// </summary>
        protected virtual bool PositionsTable_AllowGroupRowEditingInfo(TableGroupRow groupRow, int columnIndex)
        {
            if (ColumnsIds.SideColumnId == columnIndex)
            {
                return groupRow.GroupValue != OptionAnalyticsConstants.MARKET_GROUP_ID
                    && groupRow.ChildRows.Count > 1;
            }
            else if (ColumnsIds.QuantityColumnId == columnIndex)
            {
                return groupRow.GroupValue != OptionAnalyticsConstants.MARKET_GROUP_ID
                    && groupRow.ChildRows.Count > 1;
            }
            else if (ColumnsIds.RemoveColumnId == columnIndex)
            {
                return groupRow.GroupValue != OptionAnalyticsConstants.MARKET_GROUP_ID
                    && groupRow.ChildRows.Count > 1;
            }
            else if (ColumnsIds.AnalyzeColumnId == columnIndex)
            {
                return groupRow.GroupValue != OptionAnalyticsConstants.MARKET_GROUP_ID
                    && groupRow.ChildRows.Count > 1;
            }
            else if (ColumnsIds.PlaceColumnId == columnIndex)
            {
                // Place also requires at least one child whose own Place button exists and is
                // enabled. This way the group button is never offered when no leg could be placed.
                if (groupRow.ChildRows.Count < 2)
                    return false;

                if (groupRow.GroupValue == OptionAnalyticsConstants.MARKET_GROUP_ID)
                    return false;

                foreach (var row in groupRow.ChildRows)
                {
                    if (row.cells[ColumnsIds.PlaceColumnId].QuickTableEditingInfo != null && !row.cells[ColumnsIds.PlaceColumnId].QuickTableEditingInfo.IsDisabled)
                        return true;
                }

                return false;
            }

            // Columns not listed here have no special restriction.
            return true;
        }

        /// <summary>
        /// Maps a group value to the header text: the two fixed group ids to their localized
        /// titles, a known strategy id to its formatted group name, and anything else to the raw
        /// value.
        /// </summary>
        private string GetPositionGroupName(string value)
        {
            if (value == OptionAnalyticsConstants.ORDERS_SERIES_GROUP_ID)
                return orderSeriesTitle;

            if (value == OptionAnalyticsConstants.MARKET_GROUP_ID)
                return marketGroupTitle;

            if (Processor.StrategyGroupsByIDs.ContainsKey(value))
                return Processor.StrategyGroupsByIDs[value].FormattedGroupName;

            return value;
        }

        /// <summary>
        /// Formats the total shown for a column in a group or table total row. Columns 25 to 29 are
        /// formatted as volumes, and prices use the account currency when one is known.
        /// </summary>
        protected virtual string PositionsTable_TableFormatTotal(double value, int column, TableGroupRow groupRow)
        {
            switch (column)
            {
                case >= BuyColumnIndex and <= RewardColumnIndex:
                    return OptionsHelper.FormatVolume(value);
                case OpenClearPriceColumnIndex:
                case DesiredFillColumnIndex:
                case DifferenceColumnIndex:
                    // Price totals are left blank in the order-series group, where no summed price
                    // is shown.
                    if (groupRow != null && groupRow.GroupValue == OptionAnalyticsConstants.ORDERS_SERIES_GROUP_ID)
                        return string.Empty;

                    if (CurrentAccount != null && CurrentAccount.AccountCurrency != null)
                        return CurrentAccount.AccountCurrency.FormatPriceWithCurrency(value, true);

                    return value.ToString(OptionAnalyticsConstants.PRICE_FORMAT);
                case OpenCostColumnIndex:
                    // For the real-positions group, the open-cost total is recomputed as the sum
                    // of each row's open cost times its quantity. For example, 1.5 × 2 plus 0.8 ×
                    // -1 gives 2.2, formatted with the first child row's symbol.
                    if (groupRow != null && groupRow.GroupValue == OptionAnalyticsConstants.MARKET_GROUP_ID)
                    {
                        double CalculateOpenCost = 0.0;
                        foreach (var gr in groupRow.ChildRows)
                        {
                            CalculateOpenCost += (double)gr.cells[OpenCostColumnIndex].Value * (double)gr.cells[QuantityColumnIndex].Value;
                        }
                        return groupRow.ChildRows[0].item.CurrentSymbol.FormatPrice(CalculateOpenCost);
                    }
                    // Open-cost totals are blank in every other group and in the table total.
                    return string.Empty;

                case CloseCostColumnIndex:
                    // The close-cost total is computed the same way for the real-positions group:
                    // close cost times quantity, summed over the rows.
                    if (groupRow != null && groupRow.GroupValue == OptionAnalyticsConstants.MARKET_GROUP_ID)
                    {
                        double CalculateCloseCost = 0.0;
                        foreach (var gr in groupRow.ChildRows)
                        {
                            CalculateCloseCost += (double)gr.cells[CloseCostColumnIndex].Value * (double)gr.cells[QuantityColumnIndex].Value;
                        }
                        return groupRow.ChildRows[0].item.CurrentSymbol.FormatPrice(CalculateCloseCost);
                    }
                    return string.Empty;
            }

            // Any other column gets a plain number formatted with the price format.
            return value.ToString(OptionAnalyticsConstants.PRICE_FORMAT);
        }

        /// <summary>
        /// Supplies the value the editor starts from. Strike and side cells get a SelectItem, so
        /// that the selector can match the current choice and the edit handler can cast the result
        /// back.
        /// </summary>
        private object PositionsTable_ProcessCellValueBeforeEdit(TableCell cell, TableRow row)
        {
            var cellIndex = row.cells.IndexOf(cell);
            // A cell that is not in the row keeps its raw value.
            if (cellIndex == -1) return cell.Value;

            if (ColumnsIds.StrikeColumnId == cellIndex)
            {
                var sym = ((PaperGroupRendererItem)row.item).Request.Symbol;
                // The strike item pairs the price-formatted strike as text with the raw strike as
                // the value, matching the entries built in InitializeRowEditingInfo.
                return new SelectItem(sym.FormatPrice(sym.StrikePrice), sym.StrikePrice);
            }
            else if (ColumnsIds.SideColumnId == cellIndex)
            {
                var actionId = ((PaperGroupRendererItem)row.item).Request.Side;
                return new SelectItem(string.Empty, actionId);
            }

            return cell.Value;
        }

        /// <summary>
        /// Returns the content of a group-row editor: upper-cased labels for the Side and Place
        /// buttons, a fixed quantity label, and for Analyze whether every leg is selected. An empty
        /// group counts as all selected.
        /// </summary>
        protected virtual object PositionsTable_GetValueForGroupRowEditingInfo(TableGroupRow groupRow, int columnIndex)
        {
            if (ColumnsIds.SideColumnId == columnIndex)
                return loc._(OptionAnalyticsConstants.PLUGIN_EDIT_SIDE, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY).ToUpper();
            else if (ColumnsIds.QuantityColumnId == columnIndex)
                return OptionAnalyticsConstants.PLUGIN_EDIT_QUANTITY;
            else if (ColumnsIds.PlaceColumnId == columnIndex)
                return loc._(OptionAnalyticsConstants.PLUGIN_EDIT_PLACE, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY).ToUpper();
            else if (ColumnsIds.AnalyzeColumnId == columnIndex)
                return !getGroupItems(groupRow.GroupValue).Any(x => !x.Request.IsSelected);

            return null;
        }

        private void toolbarAddUnderlierClick(ToolBarRendererBaseItem toolBarRendererBaseItem)
        {
            processor?.AddInstrument();
        }

        private void toolbarAddSeriesClick(ToolBarRendererBaseItem toolBarRendererBaseItem)
        {
            // Opens the board plugin and passes it the active symbol, plus a callback under the
            // name key that it can call to add series.
            var parameters = new PluginParameters()
                .Add(OptionAnalyticsConstants.PLUGIN_METADATA_NAME, new Action<string, OptionStrategy, IEnumerable<DateTime>>(toolbarAddSeriesClickHandler))
                .Add(OptionAnalyticsConstants.PLUGIN_METADATA_SYMBOL, processor.ActiveSymbol);

            // When option series are selected, their expiration dates are passed as well, so the
            // board can show them.
            if (Processor.SelectedOptions.Count > 0)
                parameters.Add(OptionAnalyticsConstants.PLUGIN_METADATA_EXPIRATIONS, Processor.SelectedOptions.Select(x => x.Key.ExpirationDate));

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = OptionAnalyticsConstants.BOARD_PLUGIN_NAME,
                Marker = ID,
                Parameters = parameters
            });
        }

        /// <summary>
        /// Callback given to the board. The strategies are created on a background task so the
        /// calling plugin is not blocked.
        /// </summary>
        private void toolbarAddSeriesClickHandler(string id, OptionStrategy mode, IEnumerable<DateTime> dates)
        {
            Task.Factory.StartNew(() =>
            {
                processor?.CreateStrategies(id, mode, dates);
            });
        }

        /// <summary>
        /// The place-all button runs the processor's ClearPaper on a background task.
        /// </summary>
        private void toolbarPlaceAllClick(ToolBarRendererBaseItem toolBarRendererBaseItem)
        {
            Task.Factory.StartNew(() => processor?.ClearPaper());
        }

        /// <summary>
        /// The remove-all button runs the processor's Round on a background task.
        /// </summary>
        private void toolbarRemoveAllClick(ToolBarRendererBaseItem toolBarRendererBaseItem)
        {
            Task.Factory.StartNew(() => processor?.Round());
        }

        private void toolbarCloseAllPositionsClick(ToolBarRendererBaseItem toolBarRendererBaseItem)
        {
            Task.Factory.StartNew(CloseAllPositions);
        }

        /// <summary>
        /// Opens the options-table settings only if the plugin allows settings at all.
        /// </summary>
        private void PositionsTable_OnSettingsContextMenuClick()
        {
            if (PluginInfo.AllowSettings)
                ShowPanelSettings(OptionAnalyticsConstants.PLUGIN_OPTIONS_TABLE_SETTINGS);

        }

        private void ClosePositionsHandler(NativeMenuItem nativeMenuItem)
        {
            Task.Factory.StartNew(CloseSelectedPositions);
        }

        /// <summary>
        /// Asks for a strategy name in a prompt window, then regroups the selected paper requests
        /// under that name. The selection is captured before the task starts, so later clicks do
        /// not change which requests are moved.
        /// </summary>
        private void CreateCustomStrategyHandler(NativeMenuItem nativeMenuItem)
        {
            if (PositionsTable.SelectedItems.Count > 0)
            {
                var selectedRequests = GetSelectedRequests();
                if (selectedRequests.Count <= 0)
                    return;

                Task.Run(() =>
                {
                    // The prompt starts with the default strategy name and does not accept an
                    // empty name. The callback under the name key receives the confirmed name.
                    var parameters = new PluginParameters(OptionAnalyticsConstants.PLUGIN_METADATA_EXPIRATIONS, new Renamable { AllowEmptyName = false, Name = OptionAnalyticsConstants.DEFAULT_STRATEGY_NAME })
                        .Add(OptionAnalyticsConstants.PLUGIN_METADATA_LOCALIZE_TAG, OptionAnalyticsConstants.PLUGIN_PROMT_STRATEGY_NAME)
                        .Add(OptionAnalyticsConstants.PLUGIN_METADATA_PROMT_TEXT, OptionAnalyticsConstants.PLUGIN_PROMT_TEXT)
                        .Add(OptionAnalyticsConstants.PLUGIN_METADATA_NAME, new Action<IRenamable>(renamable =>
                        {
                            Processor.ReplaceStrategy(renamable.Name, selectedRequests);
                            PositionsTable.Regroup();
                        }));

                    Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                    {
                        Name = OptionAnalyticsConstants.PLUGIN_NAME_PROMT_WINDOW,
                        Marker = ID,
                        Parameters = parameters
                    });
                });
            }
        }

        /// <summary>
        /// Switches analysis for all selected paper rows to the opposite of the menu's checked
        /// state. If every row was analysed, all are switched off; otherwise all are switched on.
        /// </summary>
        private void AnalyseTestPaperHandler(NativeMenuItem nativeMenuItem)
        {
            var selectedItems = GetSelectedRequests();
            if (selectedItems != null && selectedItems.Count > 0)
            {
                foreach (var item in selectedItems)
                {
                    TableRow row = PositionsTable.FindRow(item.TestRealTableRowId);
                    if (row != null && row.item is PaperGroupRendererItem o)
                        AnalyseTestPaperHandler(o, !analysePaperMenuItem.Checked);
                }
            }
        }

        private void RemoveStrategyHandler(NativeMenuItem nativeMenuItem)
        {
            // Strategy ids are de-duplicated, so selecting three legs of one strategy removes that
            // strategy once.
            List<string> keys = GetSelectedStrategyRequests().Select(x => x.StrategyId).Distinct().ToList();
            if (keys.Count > 0)
                Task.Run(() =>
                {
                    foreach (var key in keys)
                        Processor?.RemoveStrategy(key);
                });
        }

        /// <summary>
        /// As with removal, each distinct strategy of the selected legs is handed once to
        /// ReflectStrategyToReal.
        /// </summary>
        private void UngroupStrategyHandler(NativeMenuItem nativeMenuItem)
        {
            List<string> keys = GetSelectedStrategyRequests().Select(x => x.StrategyId).Distinct().ToList();
            if (keys.Count > 0)
                Task.Run(() =>
                {
                    foreach (var key in keys)
                        Processor?.ReflectStrategyToReal(key);
                });
        }

        /// <summary>
        /// Only the selected legs that belong to a strategy are passed on, all together in a single
        /// processor call.
        /// </summary>
        private void ExcludeFromStrategy(NativeMenuItem nativeMenuItem)
        {
            var selectedRequests = GetSelectedStrategyRequests();
            if (selectedRequests.Count > 0)
            {
                Task.Run(() => processor?.ReflectRequestsToReal(selectedRequests));
            }
        }

        private void RemoveTestPaperHandler(NativeMenuItem nativeMenuItem)
        {
            var selectedItems = GetSelectedRequests();
            if (selectedItems?.Count > 0)
            {
                Task.Run(() =>
                {
                    foreach (var item in selectedItems)
                        processor?.Remove(item);
                });
            }
        }

        /// <summary>
        /// Sends one paper request through the processor's TransaqPaper on a background task.
        /// invertSide is passed through unchanged and defaults to false.
        /// </summary>
        protected void PlacePaper(PaperModifyRequest request, bool invertSide = false)
        {
            Task.Factory.StartNew(() =>
            {
                processor?.TransaqPaper(request, invertSide);
            });
        }

        private void RemovePaper(PaperModifyRequest request)
        {
            Task.Factory.StartNew(() =>
            {
                processor?.Remove(request);
            });
        }

        /// <summary>
        /// Closes every real position among the selected rows. Paper rows in the selection are
        /// skipped.
        /// </summary>
        private void CloseSelectedPositions()
        {
            foreach (var item in PositionsTable.SelectedItems)
            {
                if (item is RealGroupRendererItem marketItem && marketItem.DataObject is Position position)
                    ClosePosition(position);
            }
        }

        private void CloseAllPositions()
        {
            // The rows are copied to a list first, so the loop walks a fixed snapshot even if
            // closing positions removes rows from the table.
            foreach (var row in PositionsTable.RowsArray.ToList())
            {
                if (row.item is RealGroupRendererItem marketItem && marketItem.DataObject is Position position)
                    ClosePosition(position);
            }
        }

        /// <summary>
        /// Always requests closing the position's full quantity, tagged with this plugin's name as
        /// the sending source.
        /// </summary>
        private static void ClosePosition(Position position)
        {
            Core.Instance.ClosePosition(new ClosePositionRequestParameters
            {
                Position = position,
                CloseQuantity = position.Quantity,
                SendingSource = OptionAnalyticsConstants.PLUGIN_NAME
            });
        }

        /// <summary>
        /// Factory hooks that subclasses can override to supply their own row item types for paper
        /// requests and for real positions.
        /// </summary>
        internal virtual PaperGroupRendererItem GetPaperPositionTableItem(PaperModifyRequest request) => new PaperGroupRendererItem(request);
        internal virtual TableItem GetPositionTableItem(Position position) => new RealGroupRendererItem(position);

        /// <summary>
        /// Removes the row whose id was stored on the request when it was added. A request that
        /// never got a row id is ignored.
        /// </summary>
        private void OnRequestRemoved(PaperModifyRequest obj)
        {
            if (string.IsNullOrEmpty(obj.TestRealTableRowId))
                return;

            PositionsTable.RemoveItem(obj.TestRealTableRowId);

            UpdateAddStrategyButtonState();
        }

        /// <summary>
        /// Refreshes the paper row of a modified request and rebuilds its cell editors, because the
        /// order type, symbol or strike list may have changed.
        /// </summary>
        private void OnRequestModified(PaperModifyRequest obj)
        {
            if (string.IsNullOrEmpty(obj.TestRealTableRowId))
                return;

            var row = PositionsTable.FindRow(obj.TestRealTableRowId);
            if (row != null)
            {
                if (row.item is PaperGroupRendererItem item)
                {
                    item.UpdateRequest(obj);
                    InitializeRowEditingInfo(row, obj);
                }
            }
        }

        /// <summary>
        /// Creates and inserts the row for a new request, then stores the row's item id on the
        /// request. OnRequestModified, OnRequestRemoved and the group handlers later use that id to
        /// find the row.
        /// </summary>
        private void OnRequestAdded(PaperModifyRequest obj)
        {
            var item = GetPaperPositionTableItem(obj);
            var row = PositionsTable.AddItem(item);
            obj.TestRealTableRowId = item.ItemId;

            // Editors are set up before the item is initialized and subscribed, so the row is
            // editable as soon as it starts receiving data.
            InitializeRowEditingInfo(row, obj);

            item.Initialize();
            // The row follows its symbol's quotes from the start, as after ReplaceSymbol; Dispose detaches it.
            item.Subscribe();
            UpdateAddStrategyButtonState();
        }

        /// <summary>
        /// Uses the same filter as Populate, so only positions that were shown are removed. The
        /// close-all state is then recomputed from the remaining rows.
        /// </summary>
        private void Instance_PositionRemoved(Position obj)
        {
            if (DataObjectFilter != null && DataObjectFilter(obj))
            {
                PositionsTable.RemoveItem(obj.UniqueId);
                UpdateClosePositionsButtonState();
            }
        }

        /// <summary>
        /// Adds the position if the filter accepts it, and enables close-all directly, since at
        /// least one position row now exists.
        /// </summary>
        private void Instance_PositionAdded(Position obj)
        {
            if (DataObjectFilter != null && DataObjectFilter(obj))
            {
                var item = PositionsTable.AddItem(GetPositionTableItem(obj));
                if (item != null)
                    InitializeRowEditingInfo(item, obj);

                closeAllPositionsButton.Enabled = true;
            }
        }

        /// <summary>
        /// Paper requests behind the currently selected rows. Real position rows are skipped.
        /// </summary>
        protected IList<PaperModifyRequest> GetSelectedRequests()
        {
            return PositionsTable.SelectedItems
                .Where(x => x is PaperGroupRendererItem)
                .Select(x => ((PaperGroupRendererItem)x).Request)
                .ToList();
        }

        private IList<RealGroupRendererItem> GetSelectedMarketPositionItems()
        {
            return PositionsTable.SelectedItems
                .Where(x => x is RealGroupRendererItem)
                .Select(x => (RealGroupRendererItem)x)
                .ToList();
        }

        /// <summary>
        /// The selected paper requests that belong to a strategy, that is, whose StrategyId is not
        /// null.
        /// </summary>
        protected IList<PaperModifyRequest> GetSelectedStrategyRequests()
        {
            return GetSelectedRequests().Where(x => x.StrategyId is not null).ToList();
        }

        /// <summary>
        /// Scans every table row and collects the paper items whose group column value, as a
        /// string, equals the given group value. Real position rows are never included.
        /// </summary>
        private List<PaperGroupRendererItem> getGroupItems(string value)
        {
            var items = new List<PaperGroupRendererItem>();

            foreach (var row in PositionsTable.RowsArray)
            {
                if (row.item is PaperGroupRendererItem item && item.GetCellValue(ColumnsIds.GroupColumnId, false).Item1.ToString() == value)
                    items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// Builds a toolbar button with fixed size, colours and localized upper-case text. Every
        /// button starts disabled and is enabled only by the state update methods.
        /// </summary>
        private ToolBarRendererButtonItem GetToolButton(string name, ToolBarRendererBaseItemHorizontalAligment aligment, ToolBarRendererButtonItemColorStyle colors = ToolBarRendererButtonItemColorStyle.Blue)
        {
            var addStrategyButton = new ToolBarRendererButtonItem();
            addStrategyButton.Width = 95;
            addStrategyButton.Height = 20;
            addStrategyButton.TextCorrectionY = -2;
            addStrategyButton.FontBrush = new SolidBrush(Color.FromArgb(186, 199, 215));
            addStrategyButton.FontBrushDisabled = new SolidBrush(Color.FromArgb(83, 92, 101));
            addStrategyButton.ContentType = ToolBarRendererButtonItemContentType.OnlyText;
            addStrategyButton.ColorStyle = colors;
            addStrategyButton.Text = loc._(name, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY).ToUpper();
            addStrategyButton.Padding = 5;
            addStrategyButton.HorizontalAligment = aligment;
            addStrategyButton.Enabled = false;

            return addStrategyButton;
        }

        /// <summary>
        /// Recomputes the processor-dependent toolbar states. If no processor is set, it returns
        /// and the buttons keep their current state, which is disabled until something enables
        /// them.
        /// </summary>
        private void UpdateAddStrategyButtonState()
        {
            if (processor == null)
                return;

            // A standalone underlier is an underlier request without a strategy. Only one is
            // allowed, so the add button is disabled while one exists.
            var anyUnderlierAdded = processor.PaperManager.Requests.Any(x => x.IsUnderlier && x.StrategyId == null);

            addUnderlierButton.Enabled = !anyUnderlierAdded && CurrentSymbol != null && CurrentSymbol.State != BusinessObjectState.Fake;
            // Place-all is enabled only when at least one request is both selected for analysis
            // and passes PayperCanBePlaced. Remove-all is enabled as soon as any request exists.
            placeAllButton.Enabled = processor.PaperManager.Requests.Any(x => x.IsSelected && PayperCanBePlaced(x));
            removeAllButton.Enabled = processor.PaperManager.Requests.Any();
            addSeriesButton.Enabled = true;
        }

        /// <summary>
        /// Close-all is enabled only while at least one real position row is in the table.
        /// </summary>
        private void UpdateClosePositionsButtonState()
        {
            closeAllPositionsButton.Enabled = PositionsTable.RowsArray.Any(x => x.item is RealGroupRendererItem);
        }

        /// <summary>
        /// A request can be placed only if it has an order type id and a symbol, that type is among
        /// the symbol's allowed order types, and creating an order for that symbol on the current
        /// account is allowed.
        /// </summary>
        private bool PayperCanBePlaced(PaperModifyRequest r)
        {
            if (string.IsNullOrEmpty(r.OrderTypeId) || r.Symbol == null) return false;
            if (!r.Symbol.GetAlowedOrderTypes(OrderTypeUsage.Order).Any(x => x.Id == r.OrderTypeId)) return false;

            return TradingOperations.IsAllowed(TradingOperation.CreateOrder, new TradingOperationParameters
            {
                Symbol = r.Symbol,
                Account = CurrentAccount
            }).Status == TradingOperationStatus.Allowed;
        }

        /// <summary>
        /// Finds the first selected series whose symbol list contains the given symbol, and returns
        /// that series' options of the requested type sorted by ascending strike. Returns null when
        /// no selected series holds the symbol.
        /// </summary>
        private IList<Symbol> GetOptionSymbolByServerId(Symbol symbol, OptionType optionType)
        {
            var list = processor.SelectedOptions
                .FirstOrDefault(x => x.Value.Contains(symbol)).Value;

            if (list == null)
                return null;

            return list.Where(x => x.OptionType == optionType).OrderBy(x => x.StrikePrice).ToList();
        }

        /// <summary>
        /// Sets a request's analysis flag and refreshes its row. Its Place button's enabled state
        /// is re-checked only when analysis is switched on. The processor is then notified and the
        /// toolbar re-evaluated.
        /// </summary>
        private void AnalyseTestPaperHandler(PaperGroupRendererItem item, bool addToAnalize)
        {
            item.Request.IsSelected = addToAnalize;
            if (item.Request.IsSelected)
                item.QuickTableRow.cells[PlaceColumnIndex].QuickTableEditingInfo.IsDisabled = !PayperCanBePlaced(item.Request);

            item.OnUpdate();
            PositionsTable.UpdateDisplayedRows();
            processor.ProcessRequestManageProcess(item.Request);

            UpdateAddStrategyButtonState();
        }

        /// <summary>
        /// Builds the cell editors of a paper row, one for each column that the layout includes:
        /// strike and side selectors, numeric quantity and price fields, an order-type list, the
        /// analyze checkbox, and the Place and Remove buttons.
        /// </summary>
        protected virtual void InitializeRowEditingInfo(TableRow row, PaperModifyRequest obj)
        {
            // Price steps default to 1.0. An underlier uses its own tick size, and an option uses
            // its underlier's tick size.
            double symbolTick = 1.0;
            if (obj.IsUnderlier)
                symbolTick = obj.Symbol.TickSize;
            else if (obj.Symbol.Underlier != null)
                symbolTick = obj.Symbol.Underlier.TickSize;

            var orderBehaviour = obj.OrderType?.Behavior;

            if (ColumnsIds.HasStrikeColumn)
            {
                try
                {
                    IList<Symbol> symbols = GetOptionSymbolByServerId(obj.Symbol, obj.Symbol.OptionType);
                    var symbolItems = new List<SelectItem>();
                    // If the symbol is in no selected series, the strike cell keeps whatever
                    // editor it had and stays unchanged.
                    if (symbols != null)
                    {
                        for (int i = 0; i < symbols.Count; i++)
                            symbolItems.Add(new SelectItem(symbols[i].FormatPrice(symbols[i].StrikePrice), symbols[i].StrikePrice));

                        row.cells[ColumnsIds.StrikeColumnId].ReadOnly = false;
                        row.cells[ColumnsIds.StrikeColumnId].QuickTableEditingInfo = new TableEditingInfo
                        {
                            ControlType = ControlType.Selector,
                            Settings = new SettingItemSelectorLocalized(
                                   OptionAnalyticsConstants.SETTING_ITEM_COMBOBOX_NAME,
                                   symbolItems.FirstOrDefault(x => (double)x.Value == obj.Symbol.StrikePrice),
                                   symbolItems)
                        };
                    }
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }

            if (ColumnsIds.HasSideColumn)
            {
                try
                {
                    var actions = new List<SelectItem>();
                    actions.Add(new SelectItem(loc._(OptionAnalyticsConstants.PLUGIN_SIDE_NAME_BUY, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY), Side.Buy));
                    actions.Add(new SelectItem(loc._(OptionAnalyticsConstants.PLUGIN_SIDE_NAME_SELL, category: OptionAnalyticsConstants.PLUGIN_LOCALIZATION_CATEGORY), Side.Sell));

                    row.cells[ColumnsIds.SideColumnId].ReadOnly = false;
                    row.cells[ColumnsIds.SideColumnId].QuickTableEditingInfo = new TableEditingInfo
                    {
                        ControlType = ControlType.Selector,
                        Settings = new SettingItemSelectorLocalized(
                                   OptionAnalyticsConstants.SETTING_ITEM_COMBOBOX_NAME,
                                   actions.FirstOrDefault(x => (Side)x.Value == obj.Side),
                                   actions)
                    };
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }

            // Quantity steps by the symbol's minimum lot, and the number of decimal places is
            // taken from that lot's precision.
            if (ColumnsIds.HasQuantityColumn)
            {
                row.cells[ColumnsIds.QuantityColumnId].ReadOnly = false;
                row.cells[ColumnsIds.QuantityColumnId].QuickTableEditingInfo = new TableEditingInfo
                {
                    ControlType = ControlType.Selector,
                    Settings = new SettingItemDouble(
                        OptionAnalyticsConstants.SETTING_ITEM_COMBOBOX_NAME,
                        0,
                        0)
                    {
                        Increment = obj.Symbol.MinLot,
                        DecimalPlaces = Utils.CoreMath.GetValuePrecision((decimal)obj.Symbol.MinLot),
                        UseTradingNumeric = true
                    }
                };
            }

            if (ColumnsIds.HasOpenPriceColumn)
            {
                // The price is only editable for Limit and StopLimit orders, and the trigger only
                // for Stop and StopLimit. With no known order type, both stay read-only.
                row.cells[ColumnsIds.OpenPriceColumnId].ReadOnly = orderBehaviour != OrderTypeBehavior.Limit && orderBehaviour != OrderTypeBehavior.StopLimit;
                row.cells[ColumnsIds.OpenPriceColumnId].QuickTableEditingInfo = new TableEditingInfo
                {
                    ControlType = ControlType.Selector,
                    Settings = new SettingItemDouble(
                        OptionAnalyticsConstants.SETTING_ITEM_COMBOBOX_NAME,
                        0,
                        0)
                    {
                        Increment = symbolTick,
                        DecimalPlaces = Utils.CoreMath.GetValuePrecision((decimal)symbolTick),
                        UseTradingNumeric = true,
                        Minimum = 0.0
                    }
                };
            }

            if (ColumnsIds.HasOrderTypeColumn)
            {
                row.cells[ColumnsIds.OrderTypeColumnId].ReadOnly = false;
                row.cells[ColumnsIds.OrderTypeColumnId].QuickTableEditingInfo = new TableEditingInfo
                {
                    ControlType = ControlType.Selector,
                    Settings = new SettingItemSelector(
                        OptionAnalyticsConstants.SETTING_ITEM_COMBOBOX_NAME,
                        null,
                        obj.Symbol.GetAlowedOrderTypes(OrderTypeUsage.Order).Select(x => x.Id))
                };
            }

            if (ColumnsIds.HasTriggerPriceColumn)
            {
                row.cells[ColumnsIds.TriggerPriceColumnId].ReadOnly = orderBehaviour != OrderTypeBehavior.Stop && orderBehaviour != OrderTypeBehavior.StopLimit;
                row.cells[ColumnsIds.TriggerPriceColumnId].QuickTableEditingInfo = new TableEditingInfo
                {
                    ControlType = ControlType.Selector,
                    Settings = new SettingItemDouble(
                        OptionAnalyticsConstants.SETTING_ITEM_COMBOBOX_NAME,
                        0,
                        0)
                    {
                        Increment = symbolTick,
                        DecimalPlaces = Utils.CoreMath.GetValuePrecision((decimal)symbolTick),
                        UseTradingNumeric = true,
                        Minimum = 0.0
                    }
                };
            }

            if (ColumnsIds.HasAnalyzeColumn)
            {
                row.cells[ColumnsIds.AnalyzeColumnId].ReadOnly = false;
                row.cells[ColumnsIds.AnalyzeColumnId].QuickTableEditingInfo = new TableEditingInfo
                {
                    ControlType = ControlType.CheckBox,
                };
            }

            if (ColumnsIds.HasPlaceColumn)
            {
                row.cells[ColumnsIds.PlaceColumnId].ReadOnly = false;
                row.cells[ColumnsIds.PlaceColumnId].QuickTableEditingInfo = new TableEditingInfo
                {
                    ControlType = ControlType.ButtonItem,
                    IsDisabled = !PayperCanBePlaced(obj),
                };
            }

            if (ColumnsIds.HasRemoveColumn)
            {
                row.cells[ColumnsIds.RemoveColumnId].ReadOnly = false;
                row.cells[ColumnsIds.RemoveColumnId].QuickTableEditingInfo = new TableEditingInfo
                {
                    OnlyImageForButton = true,
                    ButtonGlyph = OptionAnalyticsConstants.REMOVE_POSITION_BUTTON_GLYPH,
                    ControlType = ControlType.ButtonItem
                };
            }
        }

        /// <summary>
        /// Real position rows only get a Place button, which PositionsTable_AfterButtonItem turns
        /// into a full close of the position.
        /// </summary>
        private void InitializeRowEditingInfo(TableRow row, Position obj)
        {
            if (ColumnsIds.HasPlaceColumn)
            {
                row.cells[PlaceColumnIndex].ReadOnly = false;
                row.cells[PlaceColumnIndex].QuickTableEditingInfo = new TableEditingInfo
                {
                    ControlType = ControlType.ButtonItem,
                };
            }
        }

        /// <summary>
        /// Creates the table's columns and configures totals, group-row editors and the Analyze,
        /// Place and Remove action columns. It runs once, from Initialize, before grouping is set.
        /// </summary>
        protected virtual void InitializeTableColumns()
        {
            PositionsTable.InitializeTable();

            // Totals are shown for the cost, price-difference and 25-to-29 volume columns.
            // PositionsTable_TableFormatTotal formats them.
            PositionsTable.columns[CloseCostColumnIndex].ShowTotal =
                PositionsTable.columns[OpenCostColumnIndex].ShowTotal =
                    PositionsTable.columns[BuyColumnIndex].ShowTotal =
                        PositionsTable.columns[SellColumnIndex].ShowTotal =
                            PositionsTable.columns[NetColumnIndex].ShowTotal =
                                PositionsTable.columns[RiskColumnIndex].ShowTotal =
                                    PositionsTable.columns[RewardColumnIndex].ShowTotal =
                                        PositionsTable.columns[OpenClearPriceColumnIndex].ShowTotal =
                                           PositionsTable.columns[DesiredFillColumnIndex].ShowTotal =
                                              PositionsTable.columns[DifferenceColumnIndex].ShowTotal =
                                                                true;

            PositionsTable.columns[CloseCostColumnIndex].TotalType =
                PositionsTable.columns[OpenCostColumnIndex].TotalType =
                    PositionsTable.columns[BuyColumnIndex].TotalType =
                        PositionsTable.columns[SellColumnIndex].TotalType =
                            PositionsTable.columns[NetColumnIndex].TotalType =
                                PositionsTable.columns[RiskColumnIndex].TotalType =
                                    PositionsTable.columns[RewardColumnIndex].TotalType =
                                        PositionsTable.columns[OpenClearPriceColumnIndex].TotalType =
                                           PositionsTable.columns[DesiredFillColumnIndex].TotalType =
                                              PositionsTable.columns[DifferenceColumnIndex].TotalType =
                                                                AdvancedDataGridViewTextBoxColumnTotalType.TotalValue;

            // Group rows get button editors in the Side, Quantity, Place and Remove columns and a
            // checkbox in Analyze. PositionsTable_AllowGroupRowEditingInfo decides when each is
            // shown.
            PositionsTable.GroupRowCellsEditingInfo[SideColumnIndex] = new TableEditingInfo
            {
                ControlType = ControlType.ButtonItem
            };

            PositionsTable.GroupRowCellsEditingInfo[QuantityColumnIndex] = new TableEditingInfo
            {
                ControlType = ControlType.ButtonItem
            };

            PositionsTable.GroupRowCellsEditingInfo[AnalyzeColumnIndex] = new TableEditingInfo
            {
                ControlType = ControlType.CheckBox
            };

            PositionsTable.GroupRowCellsEditingInfo[PlaceColumnIndex] = new TableEditingInfo
            {
                ControlType = ControlType.ButtonItem
            };

            PositionsTable.GroupRowCellsEditingInfo[RemoveColumnIndex] = new TableEditingInfo
            {
                OnlyImageForButton = true,
                ButtonGlyph = OptionAnalyticsConstants.REMOVE_POSITION_BUTTON_GLYPH,
                ControlType = ControlType.ButtonItem
            };

            // The action columns hold buttons and checkboxes rather than data, so filtering and
            // sorting are turned off for them.
            PositionsTable.columns[AnalyzeColumnIndex].AllowFiltering = false;
            PositionsTable.columns[PlaceColumnIndex].AllowFiltering = false;
            PositionsTable.columns[RemoveColumnIndex].AllowFiltering = false;

            PositionsTable.columns[AnalyzeColumnIndex].UseSorting = false;
            PositionsTable.columns[PlaceColumnIndex].UseSorting = false;
            PositionsTable.columns[RemoveColumnIndex].UseSorting = false;

            PositionsTable.columns[PlaceColumnIndex].ContentAlignment = DataGridViewContentAlignment.MiddleCenter;
        }
    }
}
