/*
 * Shows the trades or quotes of one symbol within a time range that the host passes in through
 * Populate. Populate numbers each range request, cancels any running load and starts a background
 * task. Under showLock, that task runs Show only if its request is still the newest. Show clears
 * the table, fetches tick history, keeps the items inside the range, optionally merges trades and
 * adds coloured rows. If the range ends in the future, Symbol_NewQuote appends live ticks until
 * one reaches the range end. State sets the empty-table text, and a toolbar button toggles
 * IsBarSelectionAllowed, which raises an event.
 */
namespace TimeAndSalesPanel
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Renderers;
    using TradingPlatform.PresentationLayer.Renderers.Table;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;
    using TradingPlatform.PresentationLayer.TabStart.Model;

    public class TimeSalesEmbedded : TimeAndSales
    {
        /// <summary>
        /// Registers the panel as a window using the CEF browser type, sets the IS_CHARTADABLE
        /// custom property to true, and declares the two events it supports.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            NativeWindowParameters parameters = NativeWindowParameters.Panel;
            parameters.BrowserUsageType = BrowserUsageType.CEF;

            var info = new PluginInfo
            {
                Name = PluginFullNames.TimeSalesEmbedded,
                WindowParameters = parameters,
                Title = "Time and Sales",
                FolderName = "History",
                CustomProperties = new Dictionary<string, object> { { Constants.IS_CHARTADABLE, true } },
                SupportedEvents = new string[] { Constants.EVENT_ALLOW_BAR_SELECTION, Constants.EVENT_SET_TIME_SALES_LOAD_INTERVAL },
            };
            return info;
        }

        /// <summary>
        /// fromTime and toTime hold the range of the latest Show; Symbol_NewQuote uses them to
        /// filter live ticks and to stop at the range end.
        /// </summary>
        private DateTime fromTime;
        private DateTime toTime;
        private ToolBarRenderer toolBarRenderer;
        private ToolBarRendererButtonItem buttonItem;
        /// <summary>
        /// Token source of the running history load; CancelLoading signals it and drops it, so a
        /// second call does nothing.
        /// </summary>
        private System.Threading.CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Serializes Show runs with the table reset in ClearData, so two loads never fill the
        /// table at once.
        /// </summary>
        private readonly object showLock = new object();
        /// <summary>
        /// Incremented by each range request in Populate; a queued task compares its captured value
        /// with this one and skips itself if a newer request came in.
        /// </summary>
        private int showRequest;
        private bool isBarSelectionAllowed;
        private TimeSalesEmbeddedState state;

        /// <summary>
        /// The setter uses buttonItem and toolBarRenderer, so it only works after Initialize has
        /// created them. It raises EVENT_ALLOW_BAR_SELECTION with the new value and syncs the
        /// button's checked look.
        /// </summary>
        public bool IsBarSelectionAllowed
        {
            get => isBarSelectionAllowed;
            set
            {
                isBarSelectionAllowed = value;
                RizeEvent(Constants.EVENT_ALLOW_BAR_SELECTION, value);

                buttonItem.Checked = value;
                toolBarRenderer.BGisDirty();
            }
        }

        /// <summary>
        /// Symbol whose live events are currently attached, kept so unsubscribeOnTime detaches from
        /// the same symbol and event even after Symbol has changed.
        /// </summary>
        private Symbol symbolLogActivity;

        /// <summary>
        /// Volume symbols show columns 2, 3, 4 and 9 and hide 5 to 8, 10 and 11; other symbols show
        /// 5 to 8 and hide 2, 3, 4 and 9. Every assignment, null included, then clears the data and
        /// returns to Initial.
        /// </summary>
        protected override Symbol Symbol
        {
            get => this.symbol; set
            {
                this.symbol = value;

                if (this.symbol != null)
                {
                    if (this.symbol.VolumeType == SymbolVolumeType.VOLUME)
                    {
                        this.table.columns[2].Hidden = false;
                        this.table.columns[2].Visible = true;

                        this.table.columns[3].Hidden = false;
                        this.table.columns[3].Visible = true;

                        this.table.columns[4].Hidden = false;
                        this.table.columns[4].Visible = true;

                        this.table.columns[9].Hidden = false;
                        this.table.columns[9].Visible = true;

                        this.table.columns[5].Hidden = true;
                        this.table.columns[5].Visible = false;

                        this.table.columns[6].Hidden = true;
                        this.table.columns[6].Visible = false;

                        this.table.columns[7].Hidden = true;
                        this.table.columns[7].Visible = false;

                        this.table.columns[8].Hidden = true;
                        this.table.columns[8].Visible = false;

                        this.table.columns[10].Hidden = true;
                        this.table.columns[10].Visible = false;

                        this.table.columns[11].Hidden = true;
                        this.table.columns[11].Visible = false;

                    }
                    else
                    {
                        this.table.columns[2].Hidden = true;
                        this.table.columns[2].Visible = false;

                        this.table.columns[3].Hidden = true;
                        this.table.columns[3].Visible = false;

                        this.table.columns[4].Hidden = true;
                        this.table.columns[4].Visible = false;

                        this.table.columns[9].Hidden = true;
                        this.table.columns[9].Visible = false;

                        this.table.columns[5].Hidden = false;
                        this.table.columns[5].Visible = true;

                        this.table.columns[6].Hidden = false;
                        this.table.columns[6].Visible = true;

                        this.table.columns[7].Hidden = false;
                        this.table.columns[7].Visible = true;

                        this.table.columns[8].Hidden = false;
                        this.table.columns[8].Visible = true;

                        this.table.columns[10].Hidden = false;
                        this.table.columns[10].Visible = false;

                        this.table.columns[11].Hidden = false;
                        this.table.columns[11].Visible = false;
                    }

                    // Refreshes the table's column bookkeeping and header context menu after the
                    // visibility changes above.
                    this.table.UpdateForceUpdateColumns();
                    this.table.UpdateHeaderContextMenu();
                }

                // Cancels any load and live subscription of the previous symbol, so its rows never
                // mix with the new one's.
                this.ClearData();
                this.State = TimeSalesEmbeddedState.Initial;
            }
        }

        /// <summary>
        /// Changes only the text shown when the table is empty. Initial asks for a chart hover,
        /// Loading names the symbol, and Loaded with no rows suggests a wider chart range.
        /// </summary>
        public TimeSalesEmbeddedState State { 
            get => state;
            set
            {
                state = value;
                switch (state)
                {
                    case TimeSalesEmbeddedState.Initial:
                        this.table.NoDataMessage = loc._("No data", scopeName: "TimeAndSales");
                        this.table.NoDataComment = loc._("Please move mouse over a chart", scopeName: "TimeAndSales");
                        break;
                    case TimeSalesEmbeddedState.Loaded:
                        this.table.NoDataMessage = loc._("No transactions found", scopeName: "TimeAndSales");
                        this.table.NoDataComment = loc._("Please increase chart range", scopeName: "TimeAndSales");
                        break;
                    case TimeSalesEmbeddedState.Loading:
                        this.table.NoDataMessage = loc._("Loading transactions for ", scopeName: "TimeAndSales") + this.Symbol?.ToString() + "...";
                        this.table.NoDataComment = loc._("Wait, please", scopeName: "TimeAndSales");
                        break;

                    default:break;

                }
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            // Set after base.Initialize because the setter writes to this.table.
            this.State = TimeSalesEmbeddedState.Initial;

            this.dataLatencyObserver.IsActive = false;

            this.TimeFormat = TimeAndSales.TIME_FORMAT;
            this.coloringScheme = ColoringScheme.BySymbolDefault;
            this.table.ShowTotal = true;

            this.table.RowsLimit = 0;
            this.table.RowAddingBehavior = TableRowAddingBehavior.AddRowTop;
            this.table.AllowSorting = true;   

            // Sorts on column 1 descending.
            this.table.SortIndex = 1;
            this.table.Asc = false;

            // Total cells are formatted through Table_TableFormatTotal.
            this.table.TableFormatTotal += this.Table_TableFormatTotal;

            this.table.ContextMenuItems.Add(new NativeMenuItem
            {
                Text = "Export...",
                Action = this.ExportMenuItemHandler
            });

            this.table.NoDataGlyph = "No Data";

            this.table.columns[1].ShowTotal = true;
            this.table.columns[1].TotalType = AdvancedDataGridViewTextBoxColumnTotalType.SUM;
            this.table.columns[1].TotalText = "Total:";

            // Column 3 shows an average, which Table_TableFormatTotal formats as a quantity.
            this.table.columns[3].ShowTotal = true;
            this.table.columns[3].TotalType = AdvancedDataGridViewTextBoxColumnTotalType.AVG;

            this.table.UpdateForceUpdateColumns();

            // The toolbar gets the top 30 pixels that OnLayoutUpdated reserves above the table.
            this.toolBarRenderer = new ToolBarRenderer(this.Window.CreateRenderingControl("Filter"));
            this.toolBarRenderer.AddItem(this.buttonItem = new ToolBarRendererButtonItem()
            {
                ContentType = ToolBarRendererButtonItemContentType.Text,
                ColorStyle = ToolBarRendererButtonItemColorStyle.WithChecked,
                Width = 75,
                Height = 20,
                Text = "Selectable",
                TextCorrectionY = -2
            });
            this.toolBarRenderer.Padding = new NativeThickness(5, 5, 5, 5);
            this.buttonItem.OnMouseClick += this.ButtonItem_OnMouseClick;

            // Each load-interval event turns bar selection back on.
            this.SubscribeEvent(Constants.EVENT_SET_TIME_SALES_LOAD_INTERVAL, this.ChartaService_EventAllowBarSelection);
            // Set last because the setter needs buttonItem and toolBarRenderer created above.
            this.IsBarSelectionAllowed = true;
        }

        private void ButtonItem_OnMouseClick(ToolBarRendererBaseItem obj)
        {
            this.IsBarSelectionAllowed = !this.IsBarSelectionAllowed;
        }

        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            base.ShowContextMenu(contextMenu);
            // Hidden after the base menu is built, so the panel offers Export but not Import.
            this.importMenuItem.Visible = false;
        }
        /// <summary>
        /// For column 3, formats the average as a quantity, in lots if the DisplayQuantityInLots
        /// setting says so. It returns null when no FormattedValueProvider is set and for every
        /// other column.
        /// </summary>
        private string Table_TableFormatTotal(double value, int column, TableGroupRow group)
        {
            if (column == 3)
                return this.FormattedValueProvider?.FormatQuantity(value, this.Symbol, global::TimeAndSalesPanel.Properties.Settings.Default.DisplayQuantityInLots);
            return null;
        }

        public void CancelLoading()
        {
            if (this.cancellationTokenSource != null)
            {
                this.cancellationTokenSource.Cancel();
                this.cancellationTokenSource = null;
            }
        }

        /// <summary>
        /// Cancels first, then under showLock empties the table, detaches live ticks and resets the
        /// aggregation anchors, so a new trade cannot merge into a row from an older load. Show
        /// already holds showLock when it calls this; C# locks are reentrant, so that does not
        /// deadlock.
        /// </summary>
        private void ClearData()
        {
            this.CancelLoading();
            lock (this.showLock)
            {
                this.table?.ClearAll();
                this.unsubscribeOnTime();
                this.prevLastBusinessObject = null;
                this.prevAggregatedRow = null;
            }
        }

        /// <summary>
        /// Runs on a background task inside showLock.
        /// </summary>
        private void Show(DateTime fromTime, DateTime toTime)
        {
            this.State = TimeSalesEmbeddedState.Loading;

            this.ClearData();

            this.fromTime = fromTime;
            this.toTime = toTime;

            // With no symbol there is nothing to fetch, so it goes straight to Loaded.
            if (this.Symbol == null)
            {
                this.State = TimeSalesEmbeddedState.Loaded;
                return;
            }

            var maxDateTime = toTime;
            var utcDateTimeNow = Core.Instance.TimeUtils.DateTimeUtcNow;

            // History is fetched only up to now, and live ticks cover the rest. For example, with
            // a range of 10:00 to 10:30 at 10:20, history runs to 10:20:01, and ticks are appended
            // until the first one at or after 10:30.
            if (toTime > utcDateTimeNow)
            {
                subscribeOnTime(this.Symbol);
                maxDateTime = utcDateTimeNow;
            }

            // The local reference lets this load keep checking its own token after a newer request
            // has replaced or nulled the field.
            var cancellationTokenSource = new System.Threading.CancellationTokenSource();
            this.cancellationTokenSource = cancellationTokenSource;

            var volumeType = this.Symbol.VolumeType;
            var symbvol = this.Symbol;

            // Volume symbols load trade ticks and others load quote ticks; this choice also
            // decides the casts below.
            var historyType = volumeType == SymbolVolumeType.VOLUME ? HistoryType.Last : HistoryType.Quote;

            // The request is widened by one second at each end; the loop drops items outside the
            // exact range.
            var historyItems = symbvol.GetHistory(new HistoryRequestParameters
            {
                Symbol = this.Symbol,
                FromTime = this.fromTime.AddSeconds(-1.0),
                ToTime = maxDateTime.AddSeconds(1.0),
                Aggregation = new HistoryAggregationTick(historyType),
                CancellationToken = cancellationTokenSource.Token
            });

            // A cancelled load returns without setting Loaded, leaving the state to the newer
            // request.
            if (cancellationTokenSource.IsCancellationRequested)
                return;

            var deltaCalculationType = this.Symbol.GetDeltaCalculationTypeForHistory(TradingPlatform.BusinessLayer.Period.TICK1);

            // Drawing is suspended for the bulk add; the finally block restores it and resorts
            // even when cancellation returns early.
            this.table.SuspendDrawing = true;

            try
            {
                for (int i = 0; i < historyItems.Count; i++)
                {
                    // The token is checked only at items 0, 50, 100 and so on, to keep the check
                    // cheap.
                    if (i % 50 == 0)
                    {
                        if (cancellationTokenSource.Token.IsCancellationRequested)
                            return;
                    }

                    // Items are read from the start of the history, oldest first.
                    var historyltem = historyItems[i, SeekOriginHistory.Begin];

                    if (historyltem.TimeLeft < fromTime || historyltem.TimeLeft > toTime)
                        continue;

                    TimeAndSalesBusinessObject item = null;
                    if (volumeType == SymbolVolumeType.VOLUME)
                    {
                        item = new TimeAndSalesBusinessObject((HistoryItemLast)historyltem, this.Symbol);
                    }
                    else
                    {
                        item = new TimeAndSalesBusinessObject((HistoryItemTick)historyltem, this.Symbol);
                    }

                    if (this.AggregateTrades)
                    {

                        // A merged trade adds its size to the previous business object and only
                        // refreshes that object's row, so it adds no new row.
                        // prevLastBusinessObject and prevAggregatedRow are reset by ClearData,
                        // so they only refer to items of the current load or its ticks.
                        if (item.Last != null && this.NeedAggregate(this.prevLastBusinessObject, item))
                        {
                            this.prevLastBusinessObject.Size += item.Size.Value;
                            if (this.prevAggregatedRow != null)
                            {
                                this.prevAggregatedRow.FillRowByItem(prevAggregatedRow.item);
                                continue;
                            }
                            else
                            {
                                // With no row for the previous object, the merged previous object
                                // is added as a new row instead of the current item.
                                item = prevLastBusinessObject;
                            }

                        }
                    }

                    TableRow newRow = this.AddItemToTable(item);

                    // Colouring uses the symbol's delta calculation type for one-tick history.
                    var coloringType = TimeAndSales.GetTradeItemColoringType(item, deltaCalculationType);
                    newRow.ForeColor = TimeAndSales.GetTradeRowColor(coloringType, this);
                    // The added item and its row become the anchors for the next merge.
                    this.prevLastBusinessObject = item;
                    this.prevAggregatedRow = newRow;
                }

            }
            finally
            {
                this.table.SuspendDrawing = false;
                this.table.Resort();
            }

            this.State = TimeSalesEmbeddedState.Loaded;
        }

        /// <summary>
        /// Attaches the same handler to NewLast for volume symbols and to NewQuote for others,
        /// matching the history type Show chose, and records the symbol.
        /// </summary>
        private void subscribeOnTime(Symbol symbol)
        {
            if (symbol == null)
            {
                return;
            }

            if (symbol.VolumeType == SymbolVolumeType.VOLUME)
            {
                symbol.NewLast += Symbol_NewQuote;
            }
            else
            {
                symbol.NewQuote += Symbol_NewQuote;
            }

            symbolLogActivity = symbol;
        }

        /// <summary>
        /// Uses the recorded symbol's volume type to detach from the event that was attached; the
        /// null guard makes repeat calls harmless.
        /// </summary>
        private void unsubscribeOnTime()
        {
            if (symbolLogActivity == null)
            {
                return;
            }
            if (symbolLogActivity.VolumeType == SymbolVolumeType.VOLUME)
            {
                symbolLogActivity.NewLast -= Symbol_NewQuote;
            }
            else
            {
                symbolLogActivity.NewQuote -= Symbol_NewQuote;
            }

            symbolLogActivity = null;
        }


        /// <summary>
        /// Handles live ticks. The first tick at or after toTime detaches the handler and is
        /// dropped, and ticks before fromTime are ignored. Quotes always add a row, while trades
        /// merge as in Show. Colouring uses this.DeltaCalculationType rather than the history type.
        /// </summary>
        private void Symbol_NewQuote(Symbol symbol, MessageQuote tick)
        {
            if (tick == null)
            {
                return;
            }

            if (tick.Time >= toTime)
            {
                this.unsubscribeOnTime();
                return;
            }

            if (tick.Time < fromTime)
            {
                return;
            }

            TimeAndSalesBusinessObject item = null;
            if (tick is Quote quote)
            {
                item = new TimeAndSalesBusinessObject(quote, this.Symbol);
                this.AddItemToTable(item).ForeColor = TimeAndSales.GetTradeRowColor(TimeAndSales.GetTradeItemColoringType(item, this.DeltaCalculationType), this);
                return;
            }
            else if (tick is TradingPlatform.BusinessLayer.Last lastTick)
            {
                item = new TimeAndSalesBusinessObject(lastTick, this.Symbol);

                if (AggregateTrades)
                {
                    if (this.NeedAggregate(this.prevLastBusinessObject, item))
                    {
                        // The size is added only when the previous size is known.
                        if (prevLastBusinessObject.Size != null) prevLastBusinessObject.Size += lastTick.Size;
                        if (this.prevAggregatedRow != null)
                        {
                            this.prevAggregatedRow.FillRowByItem(prevAggregatedRow.item);
                            // The row was updated in place rather than added, so the table is
                            // marked for redraw.
                            this.table.BGIsDirty();
                            return;
                        }
                        else
                        {
                            item = prevLastBusinessObject;
                        }

                    }
                    var row = this.AddItemToTable(item);
                    var coloringType = TimeAndSales.GetTradeItemColoringType(item, this.DeltaCalculationType);
                    row.ForeColor = TimeAndSales.GetTradeRowColor(coloringType, this);
                    this.prevLastBusinessObject = item;
                    this.prevAggregatedRow = row;
                }
                else
                {
                    var row = this.AddItemToTable(item);
                    var coloringType = TimeAndSales.GetTradeItemColoringType(item, this.DeltaCalculationType);
                    row.ForeColor = TimeAndSales.GetTradeRowColor(coloringType, this);
                }
            }

        }

        /// <summary>
        /// A range request needs DateTime values for both the from and to parameters; anything else
        /// falls through to the base Populate.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            IFormattedValueProvider valueProvider = args?.GetParam(Constants.FORMATTED_VALUE_PROVIDER_PROPERTY) as IFormattedValueProvider;
            if (valueProvider != null)
            {
                this.FormattedValueProvider = valueProvider;
            }

            if (args?.GetParam(Constants.FROM_TIME_PROPERTY) is DateTime from)
            {
                var to = args?.GetParam(Constants.TO_TIME_PROPERTY);
                if (to is DateTime to2)
                {
                    // Each request replaces the earlier ones: a load still queued for an older
                    // range is skipped, so it can never replace a newer range.
                    var request = ++this.showRequest;

                    // A range whose start and end both equal DateTime.MaxValue is a reset: the
                    // table is cleared and set to Initial, and no task starts.
                    if (from == to2 && from == DateTime.MaxValue)
                    {
                        this.ClearData();
                        this.State = TimeSalesEmbeddedState.Initial; 
                        return;
                    }

                    // Loading runs on a thread-pool task so the UI does not block while history is
                    // fetched. The running load is cancelled here, so the new one need not wait
                    // for it to finish.
                    this.CancelLoading();
                    // The task compares the request number it captured at start-up with the
                    // current one while holding the lock.
                    System.Threading.Tasks.Task.Factory.StartNew(() => { lock (this.showLock) if (request == this.showRequest) this.Show(from, to2); });
                    this.table.ShowTotal = true;
                    return;
                }
            }

            base.Populate(args);
            this.table.ShowTotal = true;
        }

        /// <summary>
        /// Does nothing and does not call the base handler.
        /// </summary>
        protected override void Table_OnDoDragDrop(object[] obj)
        {
        }

        /// <summary>
        /// Clearing first cancels the load and detaches live ticks before the renderer and the base
        /// are disposed.
        /// </summary>
        public override void Dispose()
        {
            this.ClearData();
            this.toolBarRenderer?.Dispose();
            base.Dispose();
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
            // The 30-pixel top margin matches the toolbar's height.
            if (this.table != null)
                this.table.Layout.Margin = this.NonClientMargin.AddTop(30);

            if (this.toolBarRenderer != null)
            {
                this.toolBarRenderer.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                this.toolBarRenderer.Layout.Height = 30;
            }
        }

        private void ExportMenuItemHandler(NativeMenuItem obj)
        {
            this.ExportData();
        }
        /// <summary>
        /// Handles EVENT_SET_TIME_SALES_LOAD_INTERVAL by re-enabling bar selection; the arguments
        /// are ignored.
        /// </summary>
        private void ChartaService_EventAllowBarSelection(IPlugin arg1, object[] arg2)
        {
            this.IsBarSelectionAllowed = true;
        }
    }

    
}
