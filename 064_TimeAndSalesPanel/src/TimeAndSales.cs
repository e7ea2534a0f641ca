namespace TimeAndSalesPanel
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using global::TimeAndSalesPanel.Properties;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Configurations;
    using TradingPlatform.BusinessLayer.Native;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
    using TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters;
    using TradingPlatform.PresentationLayer.Plugins.Renderers;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers.FormatProviders;
    using TradingPlatform.PresentationLayer.Renderers;
    using TradingPlatform.PresentationLayer.Renderers.Table;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;

    public abstract partial class TimeAndSales : TablePlugin
    {
        /// <summary>
        /// Sort indexes of the settings groups in the panel's settings dialog; 10 and 11 are also
        /// used as table column indexes and as plain numbers elsewhere.
        /// </summary>
        private const int SortTradesGroupIndex = 5;
        private const int SortCutPriceGroupIndex = 6;
        private const int SortFormattingGroupIndex = 7;
        private const int SortQuotesGroupIndex = 8;
        private const int SortVolumeColumnIndex = 10;
        private const int SortTotalColumnIndex = 11;

        /// <summary>
        /// Built-in colours that apply until OnThemeChanged replaces them with colours from the
        /// selected theme.
        /// </summary>
        private Color QuoteUpColor = Color.FromArgb(255, 128, 128);
        private Color QuoteDownColor = Color.FromArgb(190, 70, 70);

        private Color TradeBuyColor = Color.FromArgb(17, 134, 225);
        private Color TradeSellColor = Color.FromArgb(122, 223, 255);

        private Color TradeBetweenSpreadColor = Color.FromArgb(205, 205, 205);

        private Color TradeQuotesColor = Color.FromArgb(149, 149, 149);

        private Color TradeQuoteColorDown = Color.FromArgb(235, 96, 47);
        private Color TradeQuoteColorUp = Color.FromArgb(55, 219, 186);

        private double prevAsk;
        private double prevBid;

        public static string TIME_FORMAT;
        public static string TIME_DATE_FORMAT;

        private CutPriceOptions CutPriceOptions { get; set; }

        protected string TimeFormat = TIME_FORMAT;

        public IFormattedValueProvider FormattedValueProvider { get; set; }

        /// <summary>
        /// Setting this flag turns every aggregation criterion (aggressor, direction, price, time)
        /// on or off together, so loading a saved settings list must restore the individual
        /// criteria after this flag.
        /// </summary>
        internal bool AggregateTrades
        {
            get => this.aggregateTrades;

            set => this.AggregateTradesByAggressor = this.AggregateTradesByDirection = this.AggregateTradesByPrice = this.AggregateTradesByTime = this.aggregateTrades = value;
        }

        private bool aggregateTrades;

        private bool AggregateTradesByTime
        {
            get => this.aggregateTradesByTime;

            set => this.aggregateTradesByTime = value;
        }

        private bool aggregateTradesByTime;

        public int AggregateTradesTimeDelay
        {
            get => this.aggregateTradesTimeDelay;

            private set => this.aggregateTradesTimeDelay = value;
        }

        private int aggregateTradesTimeDelay;

        private bool AggregateTradesByPrice
        {
            get => this.aggregateTradesByPrice;

            set => this.aggregateTradesByPrice = value;
        }

        private bool aggregateTradesByPrice;

        private bool AggregateTradesByAggressor
        {
            get => this.aggregateTradesByAggressor;

            set => this.aggregateTradesByAggressor = value;
        }

        private bool aggregateTradesByAggressor;

        private bool AggregateTradesByDirection
        {
            get => this.aggregateTradesByDirection;

            set => this.aggregateTradesByDirection = value;
        }

        private bool aggregateTradesByDirection;

        /// <summary>
        /// Keeps the panel flag and the table's own autojump flag the same, so set this property
        /// and not the backing field.
        /// </summary>
        private bool UseSticking
        {
            get => this.useSticking;

            set
            {
                this.useSticking = value;
                this.table.UseSticking = value;
            }
        }

        private bool useSticking;

        /// <summary>
        /// Removes the AM/PM designator ("t"/"tt") from the culture's long time pattern so that
        /// trade times have a fixed width. The date format adds the short date pattern in front of
        /// the same time pattern.
        /// </summary>
        static TimeAndSales()
        {
            TIME_FORMAT = Regex.Replace(Core.Instance.TimeUtils.CultureInfo.DateTimeFormat.LongTimePattern, "[tT]", string.Empty);
            TIME_DATE_FORMAT = Core.Instance.TimeUtils.CultureInfo.DateTimeFormat.ShortDatePattern + " " + TIME_FORMAT;
        }

        /// <summary>
        /// The default panel is one layout unit wide and two units tall.
        /// </summary>
        public override Size DefaultSize => new Size(this.UnitSize.Width, this.UnitSize.Height * 2);

        protected override TableItem AssociatedTableItem => new TableItemTimeAndSales();

        /// <summary>
        /// The key of each setting is a nameof() of a member, and the setter matches on that key. A
        /// renamed member therefore fails to load existing saved settings.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                var res = base.Settings;

                // Rows limit allows 10 to 100 000. The minimum reuses SortVolumeColumnIndex, which
                // is 10.
                res.Add(new SettingItemInteger(nameof(this.table.RowsLimit), this.table.RowsLimit)
                {
                    Text = loc._("Rows limit"),
                    SortIndex = SortTotalColumnIndex,
                    Minimum = SortVolumeColumnIndex,
                    Maximum = 100_000
                });

                // The first coloring option shows the current symbol's delta calculation type in
                // its caption. With no symbol the parentheses stay empty.
                List<SelectItem> coloringSchemeSources = new List<SelectItem> { new SelectItem(Strings.CalculationType + "(" + this.CurrentSymbol?.GetDeltaCalculationTypeForQuotes().GetDescription() + ")", (int)ColoringScheme.BySymbolDefault), new SelectItem(ColoringScheme.ByAggressorFlag.GetDescription() ?? string.Empty, (int)ColoringScheme.ByAggressorFlag), new SelectItem(ColoringScheme.ByTickDirection.GetDescription() ?? string.Empty, (int)ColoringScheme.ByTickDirection) };

                var selectedValue = coloringSchemeSources.FirstOrDefault(this.EqualsColoringSchemeValue);

                res.Add(new SettingItemSelectorLocalized(nameof(this.coloringScheme), selectedValue, coloringSchemeSources)
                {
                    Text = loc.key("Coloring"),
                    SortIndex = 20
                });

                var aggresorSource = new List<SelectItem>
                    {new SelectItem(loc._("Trade price") ?? string.Empty, (int)AggCalcType.Price), new SelectItem(loc._("Spread price") ?? string.Empty, (int)AggCalcType.Spread) };

                selectedValue = aggresorSource.FirstOrDefault(this.EqualsAggresorCalculationType);

                res.Add(new SettingItemSelectorLocalized(nameof(this.AggresorCalculationType), selectedValue, aggresorSource)
                {
                    Text = loc.key("Aggressor calculation"),
                    SortIndex = 25
                });

                //agregate trades
                res.Add(new SettingItemBoolean(nameof(this.AggregateTrades), this.AggregateTrades)
                {
                    Text = loc._("Aggregate trades"),
                    SortIndex = 30
                });

                // "By time" is shown only while aggregation is on, and the delay field below is
                // shown only while "By time" is on.
                res.Add(new SettingItemBoolean(nameof(this.AggregateTradesByTime), this.AggregateTradesByTime)
                {
                    Text = loc._("By time"),
                    SortIndex = 31,
                    Relation = new SettingItemRelationVisibility(nameof(this.AggregateTrades), new object[] { true }),
                });

                res.Add(new SettingItemInteger(nameof(this.AggregateTradesTimeDelay), this.AggregateTradesTimeDelay)
                {
                    Text = loc._("Aggregate trades by time delay"),
                    Minimum = 1,
                    SortIndex = 32,
                    Increment = 1,
                    Relation = new SettingItemRelationVisibility(nameof(this.AggregateTradesByTime), new object[] { true }),
                });

                res.Add(new SettingItemBoolean(nameof(this.AggregateTradesByPrice), this.AggregateTradesByPrice)
                {
                    Text = loc._("By price"),
                    SortIndex = 33,
                    Relation = new SettingItemRelationVisibility(nameof(this.AggregateTrades), new object[] { true })
                });

                res.Add(new SettingItemBoolean(nameof(this.AggregateTradesByAggressor), this.AggregateTradesByAggressor)
                {
                    Text = loc._("By aggressor"),
                    SortIndex = 34,
                    Relation = new SettingItemRelationVisibility(nameof(this.AggregateTrades), new object[] { true })
                });

                res.Add(new SettingItemBoolean(nameof(this.AggregateTradesByDirection), this.AggregateTradesByDirection)
                {
                    Text = loc._("By direction"),
                    SortIndex = 35,
                    Relation = new SettingItemRelationVisibility(nameof(this.AggregateTrades), new object[] { true })
                });
                res.Add(new SettingItemBoolean(nameof(this.table.HeaderVisible), this.table.HeaderVisible, 60)
                {
                    Text = loc._("Table header visible"),
                });


                // The date range and the data mode are saved with the panel but never shown in the
                // dialog.
                res.Add(new SettingItemRangeSelector(nameof(DateTimeRange), this.dateTimeRange, 0)
                {
                    VisibilityMode = VisibilityMode.Never,
                });


                // The data mode is stored as an int and cast back to TimeSalesPanelDataMode in the
                // setter.
                res.Add(new SettingItemInteger(nameof(this.DataMode), (int)this.DataMode)
                {
                    VisibilityMode = VisibilityMode.Never,
                });


                //cut price options
                var relationCutPriceOptions = new SettingItemRelationVisibility(nameof(this.CutPriceOptions.CutPrice), true);
                res.Add(new SettingItemBoolean(nameof(this.CutPriceOptions.CutPrice), this.CutPriceOptions.CutPrice)
                {
                    Text = loc._("Cut price digits count"),
                    SortIndex = 70,
                });

                res.Add(new SettingItemInteger(nameof(this.CutPriceOptions.CutDigitsCount), this.CutPriceOptions.CutDigitsCount)
                {
                    Text = loc._("Cut price characters count"),
                    SortIndex = 80,
                    Minimum = 0,
                    Maximum = 100,
                    Increment = 1,
                    Relation = relationCutPriceOptions,
                });

                //format
                res.Add(new SettingItemGroup(nameof(this.FormattedValueProvider), this.FormattedValueProvider.GetSettings(SortVolumeColumnIndex), 0));

                //sticking
                res.Add(new SettingItemBoolean(nameof(this.UseSticking), this.UseSticking, 55)
                {
                    Text = loc._("Table autojump"),
                });

                return res;
            }

            set
            {
                // Values are read back from a SettingsHolder, so keys missing from an older saved
                // list leave the current values as they are.
                base.Settings = value;

                var sh = new SettingsHolder(value);

                if (sh.ContainsKey(nameof(this.table.RowsLimit)))
                    this.table.RowsLimit = (int)sh[nameof(this.table.RowsLimit)].Value;

                if (sh.TryGetValue(nameof(this.coloringScheme), out var si) && si.Value is SelectItem selectItem)
                {
                    this.coloringScheme = (ColoringScheme)selectItem.Value;
                }

                if (sh.TryGetValue(nameof(this.AggresorCalculationType), out si) && si.Value is SelectItem aggressorItem)
                {
                    this.AggresorCalculationType = (AggCalcType)aggressorItem.Value;
                }

                if (sh.TryGetValue(nameof(this.table.HeaderVisible), out si))
                {
                    this.table.HeaderVisible = (bool)si.Value;

                    // With the header visible, column widths fit both header and cells. Without it
                    // they fit the cells alone.
                    if (this.table.HeaderVisible == true)
                    {
                        this.table.resizeColumnType = TableResizeColumnType.BothDisplayed;
                    }
                    else
                    {
                        this.table.resizeColumnType = TableResizeColumnType.AllCells;
                    }
                }

                // AggregateTrades is applied first because its setter overwrites all the
                // per-criterion flags. The criteria read after it then restore their own saved
                // values.
                if (sh.TryGetValue(nameof(this.AggregateTrades), out si))
                    this.AggregateTrades = (bool)si.Value;

                if (sh.TryGetValue(nameof(this.AggregateTradesByTime), out si))
                    this.AggregateTradesByTime = (bool)si.Value;

                if (sh.TryGetValue(nameof(this.AggregateTradesByPrice), out si))
                    this.AggregateTradesByPrice = (bool)si.Value;

                if (sh.TryGetValue(nameof(this.AggregateTradesByAggressor), out si))
                    this.AggregateTradesByAggressor = (bool)si.Value;

                if (sh.TryGetValue(nameof(this.AggregateTradesByDirection), out si))
                    this.AggregateTradesByDirection = (bool)si.Value;

                if (sh.TryGetValue(nameof(this.AggregateTradesTimeDelay), out si))
                    this.AggregateTradesTimeDelay = (int)si.Value;

                if (sh.TryGetValue(nameof(DateTimeRange), out si) && si.Value is DateTimeRange range)
                    this.dateTimeRange = range;

                // Setting DataMode has side effects: it clears the table, and in History mode it
                // starts a history download.
                if (sh.TryGetValue(nameof(this.DataMode), out si))
                    this.DataMode = (TimeSalesPanelDataMode)(int)si.Value;

                if (sh.TryGetValue(nameof(this.CutPriceOptions.CutPrice), out si))
                    this.CutPriceOptions.CutPrice = (bool)si.Value;

                if (sh.TryGetValue(nameof(this.CutPriceOptions.CutDigitsCount), out si))
                    this.CutPriceOptions.CutDigitsCount = (int)si.Value;

                // The format provider receives its saved sub-list only when the stored value is a
                // settings list.
                if (sh.TryGetValue(nameof(this.FormattedValueProvider), out si) && si?.Value is IList<SettingItem> list)
                    this.FormattedValueProvider.Settings = list;

                if (sh.TryGetValue(nameof(this.UseSticking), out si))
                    this.UseSticking = (bool)si.Value;

                this.table.BGIsDirty();
            }
        }

        /// <summary>
        /// Assigning a different symbol unsubscribes from the old symbol, clears the table and
        /// subscribes to the new one. In History mode it also reloads history. Assigning the same
        /// non-null symbol again does nothing.
        /// </summary>
        protected virtual Symbol Symbol
        {
            get => this.symbol;

            set
            {
                // The null check also covers the first assignment. When both old and new are null,
                // RemoveEvents and AddEvents simply return.
                if (this.symbol == null || this.symbol != value)
                {
                    this.RemoveEvents(this.symbol);

                    this.symbol = value;
                    this.dataLatencyObserver.CurrentSymbol = value;

                    this.table.ClearAll();

                    this.AddEvents(this.symbol);

                    if (this.DataMode == TimeSalesPanelDataMode.History)
                        this.ShowHistory(false);
                }
            }
        }

        protected Symbol symbol;

        protected override ToolBarRenderer TopToolBar => this.toolBarRenderer;

        /// <summary>
        /// Switching modes reconfigures the table. Real-time: newest rows, a row limit, no sorting,
        /// no total row. History: rows limit 0, sorting and a total row, and the range button is
        /// shown.
        /// </summary>
        public TimeSalesPanelDataMode DataMode
        {
            get => this._dataMode;

            set
            {
                this._dataMode = value;

                // Syncs the toolbar combo only when it differs, which prevents a loop back through
                // DataModeSelector_ValueChanged.
                if ((TimeSalesPanelDataMode)this.dataModeSelector.SelectedItem.Value != value)
                    this.dataModeSelector.SelectedItem = this.dataModeSelector.Items.FirstOrDefault(this.EqualsDataModeValue);

                if (this._dataMode == TimeSalesPanelDataMode.RealTime)
                {
                    this.CancelUpdateHistoryRequesting();
                    this.TimeFormat = TIME_FORMAT;
                    this.table.ClearAll();

                    // History mode sets RowsLimit to 0. On the way back, the previous limit is
                    // restored, or 1000 if no limit was ever saved (-1).
                    if (this.table.RowsLimit == 0)
                    {
                        if (this.savedRowsLimit != -1)
                            this.table.RowsLimit = this.savedRowsLimit;
                        else
                            this.table.RowsLimit = 1000;
                    }

                    this.table.RowAddingBehavior = TableRowAddingBehavior.AfterClear;
                    this.expandButton.Visible = false;
                    this.table.AllowSorting = false;
                    this.table.ShowTotal = false;
                }
                else
                {
                    this.TimeFormat = TIME_DATE_FORMAT;
                    // ShowHistory clears the table and starts loading in the background before the
                    // row limit is set to 0 below.
                    this.ShowHistory(false);
                    if (this.table.RowsLimit != 0)
                        this.savedRowsLimit = this.table.RowsLimit;
                    this.table.RowsLimit = 0;
                    this.table.AllowSorting = true;
                    this.table.RowAddingBehavior = TableRowAddingBehavior.Default;
                    this.expandButton.Visible = true;
                    this.table.ShowTotal = true;
                }

                // Aggregation state is reset so that the first trade in the new mode is never
                // merged into a row from the previous mode.
                this.prevLastBusinessObject = null;
                this.prevAggregatedRow = null;
                this.table.UpdateForceUpdateColumns();
                this.updateHistoryProgress = -1;
                this.ShowNoDataMessage();
                this.ShowDataDeliveryStatus();
            }
        }

        internal AggCalcType AggresorCalculationType
        {
            get => this.aggresorCalculationType;

            set => this.aggresorCalculationType = value;
        }

        public override void ProcessSettingsVisualGroups(IList<SettingItem> settings)
        {
            base.ProcessSettingsVisualGroups(settings);

            var visualGroup = new SettingItemVisualGroup(loc._("Table settings"), SortVolumeColumnIndex, null);

            settings.ApplyVisualGroup(visualGroup, new[] { nameof(this.table.RowsLimit) });
            settings.ApplyVisualGroup(visualGroup, new[] { "TableSettings" });
        }

        public override void Populate(PluginParameters args = null)
        {
            this.symbolController.Populate();
            base.Populate(args);
        }

        private bool ShowLevel1 { get; set; }

        /// <summary>
        /// Cancels any running history load before the handlers are removed, so that the background
        /// task stops at its next cancellation check.
        /// </summary>
        public override void Dispose()
        {
            this.CancelUpdateHistoryRequesting();

            // remove event handlers from current symbol
            this.RemoveEvents(this.Symbol);

            this.dataLatencyObserver.OnStateChanged -= this.DataLatencyObserver_OnStateChanged;
            this.dataLatencyObserver.Dispose();

            this.toolBarRenderer?.Dispose();
            base.Dispose();
        }

        public override void Localize()
        {
            base.Localize();

            this.dataLatencyObserver.Localize();

            this.ShowDataDeliveryStatus();

            if (this.symbolController != null)
                this.symbolController.Text = loc._("Expand");

            if (this.exportTradesMenuItem != null)
                this.exportTradesMenuItem.Text = loc._("Aggregate trades");

            if (this.clearTableMenuItem != null)
                this.clearTableMenuItem.Text = loc._("Clear all");

            if (this.aggregateTimeSalesMenuItem != null)
                this.aggregateTimeSalesMenuItem.Text = loc._("Reload history");

            if (this.addSymbolToSymbolLoaderMenuItem != null)
                this.addSymbolToSymbolLoaderMenuItem.Text = loc._("Rollover");
        }

        public override Symbol CurrentSymbol
        {
            get => this.symbolController?.CurrentSymbol;

            set
            {
                // The delta calculation type is refreshed only for a non-null symbol. Clearing the
                // symbol keeps the previous type.
                this.symbolController.CurrentSymbol = value;

                if (value != null)
                {
                    this.DeltaCalculationType = value.GetDeltaCalculationTypeForQuotes();
                }
            }
        }

        protected DeltaCalculationType DeltaCalculationType { get; private set; }

        public override void UpdateSettings()
        {
            base.UpdateSettings();

            // Latency limit, volume abbreviation and lots display come from the application-wide
            // settings. The last two are static, so they apply to every panel.
            this.dataLatencyObserver.DataLatencyLimitMs = (int)Application.Instance.Settings.GetSettingValue(AbbreviationsKeys.DataLatencyTimeOutId);
            TableItemTimeAndSales.AbbreviateVolumes = (bool)Application.Instance.Settings.GetSettingValue(AbbreviationsKeys.AbbreviateVolumesTableId);
            TableItemTimeAndSales.DisplayQuantityInLots = (bool)Application.Instance.Settings.GetSettingValue(AbbreviationsKeys.DisplayLots);

            this.table.UpdateAllItems();

            this.ShowTimeRange();
        }

        protected override void ExportData()
        {
            // Export goes ahead only when the rules manager allows it for the current symbol.
            // Otherwise an error notification is shown.
            if (Core.Instance.RulesManager.IsAllowed(ExportBehavior, this.CurrentSymbol).Status != TradingOperationStatus.Allowed)
            {
                Application.Instance.Notifications.ShowError(Strings.ExportLimitsExceeded, null);
                return;
            }

            base.ExportData();
        }

        private protected virtual void SymbolController_ValueChanged()
        {
            this.Symbol = this.symbolController.CurrentSymbol;

            //update titlebar
            base.UpdateTitle();

            this.ShowDataDeliveryStatus();
        }

        private void DataModeSelector_ValueChanged() => this.DataMode = (TimeSalesPanelDataMode)this.dataModeSelector.SelectedItem.Value;

        private void ExpandToolBarButton_OnMouseClick(ToolBarRendererBaseItem _)
        {
            try
            {
                // Places the date picker just below the range button: 8 px to the left and 9 px
                // down from its top-left corner on screen.
                var point = this.expandButton.parentToolbar.PointToScreen(this.expandButton.ClientRectangle.X, this.expandButton.ClientRectangle.Y);

                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = Strings.DatePickerPluginName,

                    Parameters = new PluginParameters()
                        .Add(Strings.Parameters, new Point(point.X - 8, point.Y + 9))
                        .Add(Strings.Params, new DatePickerParams
                        {
                            Callback = this.DatePickerPlugin_Callback,
                            Format = DatePickerPluginFormat.DateTime,
                            RangeSelector = this.dateTimeRange,
                            Ranges = new Dictionary<string, DateTimeRange>
                            {
                                [Strings.RangeHourlyRange] = new DateTimeRange(Period.HOUR1, DateTimeRangeType.Current),
                                [Strings.RangeTimeRange3Hours] = new DateTimeRange(Period.HOUR3, DateTimeRangeType.Current),
                                [Strings.RangeHour6Range] = new DateTimeRange(Period.HOUR6, DateTimeRangeType.Current),
                                [Strings.RangeHour12Range] = new DateTimeRange(Period.HOUR12, DateTimeRangeType.Current),
                                [Strings.RangeDailyRange] = new DateTimeRange(Period.DAY1, DateTimeRangeType.Current),
                                [Strings.RangeWeekRange] = new DateTimeRange(Period.WEEK1, DateTimeRangeType.Current),
                                [Strings.RangeMonthRange] = new DateTimeRange(Period.MONTH1, DateTimeRangeType.Current)
                            }
                        })
                });
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        /// <summary>
        /// Real-time quote handler. In History mode quotes are ignored. The previous bid and ask
        /// are updated even when quote rows are hidden, because trade colouring needs them.
        /// </summary>
        private void WhenOpen2_NewLevel1(Symbol _, Quote quote)
        {
            try
            {
                if (this._dataMode == TimeSalesPanelDataMode.History)
                    return;

                var businessObject = new TimeAndSalesBusinessObject(quote, this.Symbol);

                if (this.ShowLevel1)
                {
                    // The new quote row is compared with the previous quote to colour its bid and
                    // ask cells up or down.
                    var row = this.AddItemToTable(businessObject);
                    if (row != null)
                        AdjustCellColorByPrices(this, row, quote.Bid, quote.Ask, this.prevBid, this.prevAsk);
                }

                this.prevAsk = quote.Ask;
                this.prevBid = quote.Bid;
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        /// <summary>
        /// Colours the bid and ask cells separately. A cell whose price has not changed keeps its
        /// existing colour. For example, bid 10.0→10.5 colours the bid cell Up, and ask 11.0→11.0
        /// leaves the ask cell alone.
        /// </summary>
        private static void AdjustCellColorByPrices(TimeAndSales panel, TableRow row, double bid, double ask, double lastBid, double lastAsk)
        {
            var deltaAsk = ask - lastAsk;
            var deltaBid = bid - lastBid;

            if (deltaBid > 0)
            {
                ApplyCoulorForCellBid(row, QuoteItemColoringType.Up, panel);
            }
            else if (deltaBid < 0)
            {
                ApplyCoulorForCellBid(row, QuoteItemColoringType.Down, panel);
            }

            if (deltaAsk > 0)
            {
                ApplyCoulorForCellAsk(row, QuoteItemColoringType.Up, panel);
            }
            else if (deltaAsk < 0)
            {
                ApplyCoulorForCellAsk(row, QuoteItemColoringType.Down, panel);
            }
        }

        /// <summary>
        /// Real-time trade handler. With aggregation on, a trade that matches the previous one adds
        /// its size to the previous row and redraws that row instead of adding a new one.
        /// </summary>
        private void WhenOpen2_NewLast(Symbol _, Last last)
        {
            try
            {
                if (this._dataMode == TimeSalesPanelDataMode.History)
                    return;

                var businessObject = new TimeAndSalesBusinessObject(last, this.Symbol);

                if (this.AggregateTrades)
                {
                    if (this.NeedAggregate(this.prevLastBusinessObject, businessObject))
                    {
                        // The size of the merged trade is added to the earlier business object,
                        // and the existing row shows the new total.
                        this.prevLastBusinessObject.Size += last.Size;

                        if (this.prevAggregatedRow != null)
                        {
                            this.prevAggregatedRow.FillRowByItem(this.prevAggregatedRow.item);
                            this.table.BGIsDirty();
                            return;
                        }
                        // If no row is known for the previous object (for example, the row was not
                        // added), the merged object is added as a new row.
                        businessObject = this.prevLastBusinessObject;
                    }

                    var row = this.AddItemToTable(businessObject);

                    if (row != null)
                        AdjustCellColorByRatio(this, row, last.Price, last.AggressorFlag, last.TickDirection, this.prevBid, this.prevAsk);

                    // The object just shown and its row become the merge target for the next
                    // trade.
                    this.prevLastBusinessObject = businessObject;
                    this.prevAggregatedRow = row;

                }
                else
                {
                    var row = this.AddItemToTable(businessObject);
                    if (row != null)
                        AdjustCellColorByRatio(this, row, last.Price, last.AggressorFlag, last.TickDirection, this.prevBid, this.prevAsk);
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        /// <summary>
        /// Picks the trade row colour from the coloring scheme and the aggressor calculation
        /// setting. A row that already has a fore colour is left alone, so a merged row keeps the
        /// colour of its first trade.
        /// </summary>
        private static void AdjustCellColorByRatio(TimeAndSales panel, TableRow row, double tradePrice, AggressorFlag aggressorFlag, TickDirection tickDirection, double prevBid, double prevAsk)
        {
            if (!row.ForeColor.IsEmpty)
                return;

            TradeItemColoringType tradeItemColoringType;

            // With "by calculation type", a symbol that calculates delta by spread uses tick
            // direction, and any other symbol uses the aggressor flag.
            if (panel.coloringScheme == ColoringScheme.BySymbolDefault)
            {
                if (panel.DeltaCalculationType == DeltaCalculationType.Spread)
                {
                    if (panel.AggresorCalculationType == AggCalcType.Price)
                    {
                        tradeItemColoringType = GetTradeItemColoringType(prevAsk, prevBid, tradePrice, tickDirection);
                    }
                    else
                    {
                        tradeItemColoringType = GetTradeItemColoringType(tickDirection);
                    }
                }
                else
                {
                    if (panel.AggresorCalculationType == AggCalcType.Price)
                    {
                        tradeItemColoringType = GetTradeItemColoringType(prevAsk, prevBid, tradePrice, aggressorFlag);
                    }
                    else
                    {
                        tradeItemColoringType = GetTradeItemColoringType(aggressorFlag);
                    }
                }
            }
            else if (panel.coloringScheme == ColoringScheme.ByTickDirection)
            {
                if (panel.AggresorCalculationType == AggCalcType.Price)
                {
                    tradeItemColoringType = GetTradeItemColoringType(prevAsk, prevBid, tradePrice, tickDirection);
                }
                else
                {
                    tradeItemColoringType = GetTradeItemColoringType(tickDirection);
                }
            }
            else
            {
                if (panel.AggresorCalculationType == AggCalcType.Price)
                {
                    tradeItemColoringType = GetTradeItemColoringType(prevAsk, prevBid, tradePrice, aggressorFlag);
                }
                else
                {
                    tradeItemColoringType = GetTradeItemColoringType(aggressorFlag);
                }
            }

            row.ForeColor = GetTradeRowColor(tradeItemColoringType, panel);
        }

        protected TableRow AddItemToTable(TimeAndSalesBusinessObject businessObject)
        {
            return this.table.AddItem(new TableItemTimeAndSales(businessObject, this.TimeFormat, this.CutPriceOptions, this.FormattedValueProvider));
        }

        private void AddEvents(Symbol symbol)
        {
            if (symbol == null)
                return;

            symbol.NewLast += this.WhenOpen2_NewLast;
            symbol.NewQuote += this.WhenOpen2_NewLevel1;
        }

        private void RemoveEvents(Symbol symbol)
        {
            if (symbol == null)
                return;

            symbol.NewLast -= this.WhenOpen2_NewLast;
            symbol.NewQuote -= this.WhenOpen2_NewLevel1;
        }

        /// <summary>
        /// Maps a classification to a theme colour. AboveAsk and AtAsk use the sell-based colours,
        /// and AtBid and BelowBid use the buy-based ones.
        /// </summary>
        protected static Color GetTradeRowColor(TradeItemColoringType coloringType, TimeAndSales panel)
        {
            return coloringType switch
            {
                TradeItemColoringType.AboveAsk => panel.QuoteUpColor,
                TradeItemColoringType.AtAsk => panel.QuoteDownColor,
                TradeItemColoringType.AtBid => panel.TradeBuyColor,
                TradeItemColoringType.BelowBid => panel.TradeSellColor,
                TradeItemColoringType.BetweenSpread => panel.TradeBetweenSpreadColor,
                TradeItemColoringType.Quotes => panel.TradeQuotesColor,
                _ => throw new ArgumentOutOfRangeException(nameof(coloringType), coloringType, null)
            };
        }

        protected static Color GetQuoteRowColor(QuoteItemColoringType coloringType, TimeAndSales panel)
        {
            return coloringType switch
            {
                QuoteItemColoringType.Up => panel.TradeQuoteColorUp,
                QuoteItemColoringType.Down => panel.TradeQuoteColorDown,
                _ => throw new ArgumentOutOfRangeException(nameof(coloringType), coloringType, null)
            };
        }

        /// <summary>
        /// Tick direction is converted to an aggressor flag first, then classified against the
        /// prices.
        /// </summary>
        protected static TradeItemColoringType GetTradeItemColoringType(double lastAsk, double lastBid, double tradePrice, TickDirection tickDirection)
        {
            var aggressorFlag = Symbol.ConvertTickDirection(tickDirection);
            return GetTradeItemColoringType(lastAsk, lastBid, tradePrice, aggressorFlag);
        }

        // based on aggressor flag
        private static TradeItemColoringType GetTradeItemColoringType(AggressorFlag tickDirection)
        {
            return tickDirection switch
            {
                AggressorFlag.Sell => TradeItemColoringType.BelowBid,
                AggressorFlag.Buy => TradeItemColoringType.AboveAsk,
                _ => TradeItemColoringType.BetweenSpread
            };
        }

        private static TradeItemColoringType GetTradeItemColoringType(TickDirection tickDirection)
        {
            static TradeItemColoringType ConvertTickDirection(TickDirection value)
            {
                return value switch
                {
                    TickDirection.Down => TradeItemColoringType.BelowBid,
                    TickDirection.Up => TradeItemColoringType.AboveAsk,
                    _ => TradeItemColoringType.BetweenSpread
                };
            }

            return ConvertTickDirection(tickDirection);
        }

        // based on prices
        private static TradeItemColoringType GetTradeItemColoringType(double lastAsk, double lastBid, double tradePrice, AggressorFlag aggressorFlag)
        {
            if (lastBid == 0 || lastBid >= lastAsk)
            {
                if (aggressorFlag == AggressorFlag.Sell)
                    return TradeItemColoringType.AtBid;

                if (aggressorFlag == AggressorFlag.Buy)
                    return TradeItemColoringType.AtAsk;

                // quotes was disconnected
                return TradeItemColoringType.BetweenSpread;
            }
            else
            {
                if (tradePrice < lastBid)
                {
                    if (aggressorFlag == AggressorFlag.Sell || aggressorFlag == AggressorFlag.Unspecified)
                    {
                        return TradeItemColoringType.BelowBid;
                    }
                    else
                    {
                        return TradeItemColoringType.AtAsk;
                    }
                }
                else if (tradePrice == lastBid)
                {
                    if (aggressorFlag == AggressorFlag.Sell || aggressorFlag == AggressorFlag.Unspecified)
                    {
                        return TradeItemColoringType.AtBid;
                    }
                    else
                    {
                        return TradeItemColoringType.AtAsk;
                    }
                }
                else if (tradePrice > lastAsk)
                {
                    if (aggressorFlag == AggressorFlag.Buy || aggressorFlag == AggressorFlag.Unspecified)
                    {
                        return TradeItemColoringType.AboveAsk;
                    }
                    else
                    {
                        return TradeItemColoringType.AtBid;
                    }
                }
                else if (tradePrice == lastAsk)
                {
                    if (aggressorFlag == AggressorFlag.Buy || aggressorFlag == AggressorFlag.Unspecified)
                    {
                        return TradeItemColoringType.AtAsk;
                    }
                    else
                    {
                        return TradeItemColoringType.AtBid;
                    }
                }
                else
                {
                    if (aggressorFlag == AggressorFlag.Buy)
                    {
                        return TradeItemColoringType.AtAsk;
                    }
                    else if (aggressorFlag == AggressorFlag.Sell)
                    {
                        return TradeItemColoringType.AtBid;
                    }
                    else
                    {
                        return TradeItemColoringType.BetweenSpread;
                    }
                }
            }
        }

        /// <summary>
        /// Classifies a stored business object. A null object gives BetweenSpread. For spread-based
        /// delta the tick direction replaces the aggressor flag, and a missing tick direction
        /// converts from its default value.
        /// </summary>
        protected static TradeItemColoringType GetTradeItemColoringType(TimeAndSalesBusinessObject timeSalesBusinesObject, DeltaCalculationType deltaCalculationType)
        {
            if (timeSalesBusinesObject == null)
                return TradeItemColoringType.BetweenSpread;

            var aggressorFlag = timeSalesBusinesObject.AggressorFlag;

            if (deltaCalculationType == DeltaCalculationType.Spread)
                aggressorFlag = Symbol.ConvertTickDirection(timeSalesBusinesObject.TickDirection ?? default);

            if (aggressorFlag.HasValue)
            {
                switch (aggressorFlag)
                {
                    case AggressorFlag.Sell:
                        return TradeItemColoringType.AtBid;
                    case AggressorFlag.Buy:
                        return TradeItemColoringType.AtAsk;
                }
            }

            return TradeItemColoringType.BetweenSpread;
        }

        /// <summary>
        /// The column indexes are fixed. Cell 5 is the bid price and cell 7 is the ask price.
        /// </summary>
        private static void ApplyCoulorForCellBid(TableRow row, QuoteItemColoringType coloringType, TimeAndSales panel)
        {
            row.cells[5].ForeColor = GetQuoteRowColor(coloringType, panel);
        }

        private static void ApplyCoulorForCellAsk(TableRow row, QuoteItemColoringType coloringType, TimeAndSales panel)
        {
            row.cells[7].ForeColor = GetQuoteRowColor(coloringType, panel);
        }

        /// <summary>
        /// Quote rows are added only while at least one quote-related column (5–8, 10 or 11) is
        /// visible.
        /// </summary>
        private bool CheckQuoteColumnsVisible() => this.table.columns[5].Visible || this.table.columns[7].Visible || this.table.columns[6].Visible || this.table.columns[8].Visible || this.table.columns[SortVolumeColumnIndex].Visible || this.table.columns[SortTotalColumnIndex].Visible;

        private void ShowColumns(Table _, int __) => this.UpdateShowLevel1();

        private void UpdateShowLevel1() => this.ShowLevel1 = this.CheckQuoteColumnsVisible();

        /// <summary>
        /// Total-row formatting applies to columns 3, 6 and 8, whose totals are quantities.
        /// Returning null leaves the table's default formatting.
        /// </summary>
        private string FormatCell(double value, int column, TableGroupRow _)
        {
            switch (column)
            {
                case 3:
                case 6:
                case 8:
                    return this.FormattedValueProvider.FormatQuantity(value, this.CurrentSymbol, TableItemTimeAndSales.DisplayQuantityInLots);
            }

            return null;
        }

        /// <summary>
        /// Merging needs a previous object with time, price and aggressor flag. Each enabled
        /// criterion can then refuse the merge. For example, with by-time and a 1 ms delay, trades
        /// at .000 and .001 merge, and a trade at .002 after .000 does not.
        /// </summary>
        protected bool NeedAggregate(TimeAndSalesBusinessObject prevObject, TimeAndSalesBusinessObject currentObject)
        {
            if (prevObject != null && currentObject != null && prevObject.Time.HasValue && prevObject.Last.HasValue && prevObject.AggressorFlag.HasValue)
            {
                if (this.AggregateTradesByTime)
                {
                    // The difference is measured from the previous object, whose time is not moved
                    // forward by merges, so a run of merges spans at most one delay.
                    if (((DateTime)currentObject.Time).Subtract(prevObject.Time.Value).TotalMilliseconds > this.AggregateTradesTimeDelay)
                        return false;
                }
                if (this.AggregateTradesByPrice)
                {
                    if (prevObject.Last != currentObject.Last)
                        return false;
                }

                if (this.AggregateTradesByAggressor)
                {
                    if (prevObject.AggressorFlag != currentObject.AggressorFlag)
                        return false;
                }

                if (this.AggregateTradesByDirection)
                {
                    if (prevObject.TickDirection != currentObject.TickDirection)
                        return false;
                }

                return true; // need agreggate
            }

            return false;
        }

        /// <summary>
        /// Ctrl plus mouse wheel changes the number of cut digits by one per wheel notch (120 delta
        /// units). Zero or below turns cutting off and clamps the count at 0.
        /// </summary>
        private bool EventHandler_ManagedMouseWheel(NativeMouseEventArgs e, IModifierKeys sender)
        {
            if (sender.ModifierKeys == NativeModifierKeys.Ctrl)
            {
                int zoomPos = e.Delta / 120;
                this.CutPriceOptions.CutDigitsCount = this.CutPriceOptions.CutDigitsCount + zoomPos;

                if (this.CutPriceOptions.CutDigitsCount <= 0)
                {
                    this.CutPriceOptions.CutPrice = false;
                    this.CutPriceOptions.CutDigitsCount = 0;
                }
                else
                {
                    this.CutPriceOptions.CutPrice = true;
                }

                this.table.InfoLabel = loc._("Cut price") + ":" + (this.CutPriceOptions.CutDigitsCount == 0 ? loc._("OFF") : this.CutPriceOptions.CutDigitsCount.ToString());
                // The info label that shows the new cut setting stays visible for 4 table ticks.
                this.table.InfoLabelTickCounter = 4;

                return true;
            }

            return false;
        }

        private void ClearTableMenuItem_Action(NativeMenuItem _) => this.table?.ClearAll();

        private void AggregateTradesMenuItem_Action(NativeMenuItem _) => this.ShowHistory(true);

        /// <summary>
        /// Menu state is refreshed each time the menu opens: Clear only with rows, Reload only in
        /// History mode, and Rollover only for symbols that allow it.
        /// </summary>
        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            this.clearTableMenuItem.Enabled = this.table.RowsArray.Count > 0;
            this.aggregateTimeSalesMenuItem.Visible = this.DataMode == TimeSalesPanelDataMode.History;
            this.exportTradesMenuItem.Checked = this.AggregateTrades;
            this.addSymbolToSymbolLoaderMenuItem.Visible = this.CurrentSymbol?.IsAllowedForRollover() == true;

            base.ShowContextMenu(contextMenu);
        }

        public override void OnThemeChanged()
        {
            base.OnThemeChanged();

            // Quote-up/down and buy/sell shades come from the theme: an alpha of 200 gives the
            // lighter variant of the same base colour.
            this.QuoteUpColor = Color.FromArgb(200, Application.Instance.Themes.SelectedTheme.SellColor);
            this.QuoteDownColor = Application.Instance.Themes.SelectedTheme.SellColor;
            this.TradeBuyColor = Application.Instance.Themes.SelectedTheme.BuyColor;
            this.TradeSellColor = Color.FromArgb(200, Application.Instance.Themes.SelectedTheme.BuyColor);
            this.TradeBetweenSpreadColor = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;

            this.TradeQuotesColor = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            this.TradeQuoteColorDown = Application.Instance.Themes.SelectedTheme.SellColor;
            this.TradeQuoteColorUp = Application.Instance.Themes.SelectedTheme.BuyColor;
        }

        /// <summary>
        /// The empty-table message shows, in order of priority, "select a symbol", the loading
        /// percentage while history loads, or a message that the panel is waiting for the symbol's
        /// data.
        /// </summary>
        private void ShowDataDeliveryStatus()
        {
            this.table.NoDataMessage = string.Empty;

            if (this.CurrentSymbol == null)
                this.table.NoDataMessage = loc._("Please select a symbol...");
            else
            {
                if (this.table.RealRowsCount == 0)
                {
                    if (this.updateHistoryProgress >= 0)
                        this.table.NoDataMessage = string.Format(Strings.LoadingProgressMessage, loc._("Loading"), this.updateHistoryProgress);
                    else
                        this.table.NoDataMessage = string.Format(Strings.LoadingMessage, loc._("Waiting"), this.CurrentSymbol.Name);
                }
            }
        }

        /// <summary>
        /// Forms and executes request for symbol tick history items.
        /// </summary>
        /// <param name="forceReload">if set to <c>true</c> [force reload].</param>
        private void ShowHistory(bool forceReload)
        {
            // A previous load is cancelled and gets a new token source, so its task stops at its
            // next check and the new request runs with its own token.
            this.CancelUpdateHistoryRequesting();

            this.updateHistoryCancellationTokenSource = new CancellationTokenSource();

            var request = new HistoryRequestParameters
            {
                Symbol = this.CurrentSymbol,
                CancellationToken = this.updateHistoryCancellationTokenSource.Token,
                FromTime = this.dateTimeRange.From,
                ToTime = this.dateTimeRange.To,
                ForceReload = forceReload
            };

            this.table.ClearAll();
            // The history is loaded on a thread-pool task. Rows are added to the table from that
            // task.
            _ = Task.Factory.StartNew(this.UpdateHistory, request);
        }

        /// <summary>
        /// Loads the range step by step. Within each step, trades and (when quote columns are
        /// visible) quotes are merged and sorted by time, then coloured with the same rules as live
        /// data. The progress value shown is based on the number of completed steps.
        /// </summary>
        private void UpdateHistory(object request)
        {
            try
            {
                var param = (HistoryRequestParameters)request;
                var symbol = param.Symbol;
                // ShowLevel1 is read once, so a change of column visibility during the load does
                // not change which history types are requested.
                var showLevel1 = this.ShowLevel1;

                // Quote colouring during history uses local previous prices that start at 0, so
                // the first trades are classified by aggressor flag alone.
                double lastAsk = 0;
                double lastBid = 0;

                // The range is split into chunks sized by the symbol's tick download step, and
                // each chunk is requested separately.
                var steps = new Interval<DateTime>(param.FromTime, param.ToTime).Split(symbol.GetHistoryDownloadingStep(new HistoryAggregationTick(HistoryType.Last)), false).ToArray();

                this.updateHistoryProgress = 0;
                this.ShowNoDataMessage();
                this.ShowDataDeliveryStatus();

                for (var i = 0; i < steps.Length; i++)
                {
                    var step = steps[i];

                    if (param.CancellationToken.IsCancellationRequested)
                        return;

                    var items = new List<TimeAndSalesBusinessObject>();

                    if (this.symbol.HistoryMetadata.AllowedHistoryTypesHistoryAggregationTick.Contains(HistoryType.Last))
                    {
                        var parameters = new HistoryRequestParameters(param)
                        {
                            Aggregation = new HistoryAggregationTick(HistoryType.Last),
                            FromTime = step.From,
                            ToTime = step.To
                        };

                        var bidHistory = symbol.GetHistory(parameters);

                        for (var j = 0; j < bidHistory.Count; j++)
                        {
                            var item = (HistoryItemLast)bidHistory[j];
                            items.Add(new TimeAndSalesBusinessObject(item, symbol));
                        }
                    }

                    if (showLevel1 && this.symbol.HistoryMetadata.AllowedHistoryTypesHistoryAggregationTick.Contains(HistoryType.BidAsk))
                    {
                        var parameters = new HistoryRequestParameters(param)
                        {
                            Aggregation = new HistoryAggregationTick(HistoryType.BidAsk),
                            FromTime = step.From,
                            ToTime = step.To
                        };

                        var askHistory = symbol.GetHistory(parameters);

                        for (var j = 0; j < askHistory.Count; j++)
                        {
                            var item = (HistoryItemTick)askHistory[j];
                            items.Add(new TimeAndSalesBusinessObject(item, symbol));
                        }
                    }

                    if (param.CancellationToken.IsCancellationRequested)
                        return;

                    // Trades and quotes arrive in separate lists, so they are interleaved by time
                    // before rows are added.
                    items = items.OrderBy(v => v.Time).ToList();

                    // We need freezes redraw Table to avoid roughness at data loading
                    this.table.SuspendDrawing = true;

                    for (var j = 0; j < items.Count; j++)
                    {
                        // Cancellation is checked every 100 rows so that a long chunk can stop
                        // promptly.
                        if (j % 100 == 0)
                        {
                            if (param.CancellationToken.IsCancellationRequested)
                                break;
                        }

                        var row = items[j];

                        TableRow gridRow;

                        if (this.AggregateTrades)
                        {
                            // Only trades can merge. Quote rows have no Last value and always get
                            // their own row.
                            if (row.Last != null && this.NeedAggregate(this.prevLastBusinessObject, row))
                            {
                                this.prevLastBusinessObject.Size += row.Size.Value;

                                if (this.prevAggregatedRow != null)
                                {
                                    this.prevAggregatedRow.FillRowByItem(this.prevAggregatedRow.item);
                                    continue;
                                }
                                else
                                {
                                    row = this.prevLastBusinessObject;
                                }
                            }
                        }

                        gridRow = this.AddItemToTable(row);

                        if (gridRow != null)
                        {
                            if (items[j].Last != null)
                            {
                                AdjustCellColorByRatio(this, gridRow, (double)row.Last, (AggressorFlag)row.AggressorFlag, (TickDirection)row.TickDirection, lastBid, lastAsk);
                                this.prevLastBusinessObject = row;
                                this.prevAggregatedRow = gridRow;
                            }
                            else
                            {
                                AdjustCellColorByPrices(this, gridRow, (double)row.Bid, (double)row.Ask, lastBid, lastAsk);

                                lastBid = (double)row.Bid;
                                lastAsk = (double)row.Ask;
                            }
                        }
                    }

                    this.table.SuspendDrawing = false;

                    // With 4 steps, progress reads 0, 25, 50, 75 after each step. The finally
                    // block then hides it (-1).
                    this.updateHistoryProgress = 100 * i / steps.Length;

                    this.ShowNoDataMessage();
                    this.ShowDataDeliveryStatus();
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
            finally
            {
                // Progress is reset even on cancel or error, so that the loading label and message
                // never stay shown.
                this.table.SuspendDrawing = false;
                this.updateHistoryProgress = -1;
                this.ShowNoDataMessage();
                this.ShowDataDeliveryStatus();
            }
        }

        private void CancelUpdateHistoryRequesting()
        {
            this.updateHistoryCancellationTokenSource?.Cancel();
            this.updateHistoryCancellationTokenSource = null;
            this.updateHistoryProgress = -1;
        }

        /// <summary>
        /// This method can run before the toolbar exists, in which case the label is null and the
        /// exception is swallowed.
        /// </summary>
        private void ShowNoDataMessage()
        {
            try
            {
                this.progressLabel.Visible = this.updateHistoryProgress >= 0;
                this.progressLabel.Text = string.Format(Strings.LoadingProgressMessage, loc._("Loading"), this.updateHistoryProgress);
                this.progressLabel.parentToolbar.BGisDirty();
            }
            catch
            {
                // in а case when progress label has not been created yet.
            }
        }

        private void ShowTimeRange()
        {
            try
            {
                this.expandButton.Text = Core.Instance.TimeUtils.GetFormatedDateShortTime(this.dateTimeRange.From.ToSelectedTimeZone()) + " - " + Core.Instance.TimeUtils.GetFormatedDateShortTime(this.dateTimeRange.To.ToSelectedTimeZone());
                this.toolBarRenderer?.BGisDirty();
            }
            catch
            {
                // in а case when expand button has not been created yet.
            }
        }

        protected virtual void SymbolController_OnDoDragDrop(object[] obj) => base.DoDragDrop(obj);

        protected override List<Type> DragDropSupportedTypes
        {
            get
            {
                var res = base.DragDropSupportedTypes;
                res.Add(typeof(ICurrentSymbol));
                return res;
            }
        }

        /// <summary>
        /// Delay is reported only in real-time mode. History mode always reports 0.
        /// </summary>
        private void DataLatencyObserver_OnStateChanged() => this.UpdateDelayState(this.DataMode == TimeSalesPanelDataMode.RealTime && this.dataLatencyObserver.HasDataDelay ? (int)this.dataLatencyObserver.DataLatency.TotalMilliseconds : 0);

        public override void Initialize()
        {
            base.Initialize();

            //default settings
            this.AggregateTrades = true;
            this.AggregateTradesTimeDelay = 1;

            this.FormattedValueProvider = new FormattedValueProvider();

            this.dataLatencyObserver = new DataLatencyObserver { IsActive = true };
            this.dataLatencyObserver.OnStateChanged += this.DataLatencyObserver_OnStateChanged;

            this.CutPriceOptions = new CutPriceOptions();
            // A change to the cut-price options redraws all rows with the new digit count.
            this.CutPriceOptions.SubscribeOnChanged(this.WhenParentPluginChanged);

            this.dateTimeRange = new DateTimeRange();
            // The default history range is the current hour.
            this.dateTimeRange.SetRange(Period.HOUR1, DateTimeRangeType.Current);

            this.AlertsAllowed = true;

            this.table.ColumnVisibleChanged += this.ShowColumns;

            this.table.RowAddingBehavior = TableRowAddingBehavior.AfterClear;
            this.table.AllowSorting = false;
            this.table.RowsLimit = 100;
            this.table.NoDataGlyph = Strings.NoDataGlyph;

            this.table.TableFormatTotal += this.FormatCell;
            this.table.ProcessExternalMouseWheel += this.EventHandler_ManagedMouseWheel;

            // default Total row
            this.table.columns[1].TotalType = AdvancedDataGridViewTextBoxColumnTotalType.Count;
            // The total row counts rows in column 1.
            this.table.columns[1].TotalText = "# {#}";

            this.UseSticking = true;

            //toolbar
            this.symbolController = new ToolBarRendererSymbolItem()
            {
                Padding = 5
            };

            this.symbolController.ValueChanged += this.SymbolController_ValueChanged;
            this.symbolController.OnDoDragDrop += this.SymbolController_OnDoDragDrop;

            var dataModeSelectorSources = new List<ComboItem>
            {
                new ComboItem(loc._("Real-Time"), TimeSalesPanelDataMode.RealTime),
                new ComboItem(loc._("Historical"), TimeSalesPanelDataMode.History),
            };

            this.dataModeSelector = new ToolbarRendererComboBoxItem()
            {
                Width = 110,
                Height = 20,
                Padding = 5,
                TextCorrectionY = -2,
                Items = dataModeSelectorSources,
                HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Left
            };

            // The combo starts at Real-Time, matching the default value of _dataMode.
            this.dataModeSelector.SelectedItem = this.dataModeSelector.Items[0];
            this.dataModeSelector.ValueChanged += this.DataModeSelector_ValueChanged;

            //context menu
            this.exportTradesMenuItem = new NativeMenuItem()
            {
                IsCheckable = true,
                Checked = this.AggregateTrades,
                Action = this.ExportTradesMenuItem_Action
            };

            this.table.ContextMenuItems.Add(this.exportTradesMenuItem);

            this.clearTableMenuItem = new NativeMenuItem()
            {
                Action = this.ClearTableMenuItem_Action
            };

            this.table.ContextMenuItems.Add(this.clearTableMenuItem);

            this.aggregateTimeSalesMenuItem = new NativeMenuItem()
            {
                Action = this.AggregateTradesMenuItem_Action
            };

            this.table.ContextMenuItems.Add(this.aggregateTimeSalesMenuItem);

            // roll over menu
            this.addSymbolToSymbolLoaderMenuItem = new NativeMenuItem { ItemsInitizalizationFunc = this.AddSymbolToSymbolLoaderMenuItem_ItemsInitizalization };
            this.table.ContextMenuItems.Add(this.addSymbolToSymbolLoaderMenuItem);

            // Title
            this.CustomPluginTitle = new SymbolInPluginTitle(this);

            this.AllowDataExport = true;

            this.UpdateShowLevel1();

            // The toolbar is built last because ShowTimeRange and ShowNoDataMessage need
            // expandButton and progressLabel to exist.
            this.toolBarRenderer = new ToolBarRenderer(this.Window.CreateRenderingControl("toolBarRenderer"));
            this.toolBarRenderer.Initialize();
            this.toolBarRenderer.Padding = new NativeThickness(3, 5, 0, 0);
            this.toolBarRenderer.AddItem(this.symbolController);
            this.toolBarRenderer.AddItem(this.dataModeSelector);
            this.toolBarRenderer.AddItem(this.expandButton = new ToolBarRendererButtonItem()
            {
                Width = 95,
                Height = 20,
                TextCorrectionY = -2,
                Padding = 5,
                ContentType = ToolBarRendererButtonItemContentType.TextOnly,
                FontBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor),
                Visible = false
            });

            this.expandButton.OnMouseClick += this.ExpandToolBarButton_OnMouseClick;

            this.toolBarRenderer.AddItem(this.progressLabel = new ToolBarRendererLabelItem()
            {
                HorizontalAligment = ToolBarRendererBaseItemHorizontalAligment.Center,
                Padding = 5,
                Height = 18,
                Text = string.Empty,
            });

            this.ShowTimeRange();
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();

            // The table is shifted down 30 px when the toolbar is shown, matching the toolbar's
            // fixed height.
            if (this.table != null)
                this.table.Layout.Margin = this.NonClientMargin.AddTop(this.ShowToolBar ? 30 : 0);

            if (this.toolBarRenderer != null)
            {
                this.toolBarRenderer.Layout.Margin = this.NonClientMargin;
                this.toolBarRenderer.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                this.toolBarRenderer.Layout.Height = 30;
            }
        }

        /// <summary>
        /// State shared between live and history loading: the last trade object and its row, used
        /// as the merge target.
        /// </summary>
        protected TimeAndSalesBusinessObject prevLastBusinessObject;
        protected TableRow prevAggregatedRow;

        protected ColoringScheme coloringScheme;
        private NativeMenuItem exportTradesMenuItem;
        private NativeMenuItem aggregateTimeSalesMenuItem;
        private NativeMenuItem clearTableMenuItem;
        private protected NativeMenuItem addSymbolToSymbolLoaderMenuItem;

        private ToolBarRendererButtonItem expandButton;

        private ToolBarRendererLabelItem progressLabel;

        protected DataLatencyObserver dataLatencyObserver;
        private ToolBarRendererSymbolItem symbolController;

        private ToolbarRendererComboBoxItem dataModeSelector;
        protected ToolBarRenderer toolBarRenderer;
        private DateTimeRange dateTimeRange;
        /// <summary>
        /// -1 means no row limit has been saved from real-time mode yet.
        /// </summary>
        private int savedRowsLimit = -1;
        /// <summary>
        /// -1 means no history load is in progress. Values from 0 upward are the percentage.
        /// </summary>
        private int updateHistoryProgress = -1;
        private CancellationTokenSource updateHistoryCancellationTokenSource;
        private TimeSalesPanelDataMode _dataMode;
        private AggCalcType aggresorCalculationType;
    }
}
