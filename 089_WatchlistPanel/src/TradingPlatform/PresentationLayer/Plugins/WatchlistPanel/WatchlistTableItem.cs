/*
 * Represents one watchlist table row bound to a Symbol, turning its market data, position and
 * alert usage into values for each column index. A row is built with a symbol, its extra info and
 * three button actions. UpdateIfExpired re-resolves the symbol and subscribes to its live events,
 * and every event just calls OnUpdate so the table asks GetCellValue again. UpdatePosition pulls
 * the signed position and PnL from the symbol's connection into instance fields. A static alerts
 * handler rebuilds a per-symbol count that all rows share. Dispose detaches the event handlers.
 */
namespace TradingPlatform.PresentationLayer.Plugins.WatchlistPanel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Plugins.Abstractions.Expressions;
    using TradingPlatform.PresentationLayer.Renderers.Table;

    /// <summary>
    /// Watchlist item.
    /// </summary>
    internal class WatchlistTableItem : TableItem, IComment
    {
        /// <summary>
        /// Every row returns the same static list, so changing a definition changes it for all
        /// watchlist rows.
        /// </summary>
        public override List<TableColumnDefinition> ColumnsDefinition => watchlistColumnsDefinition;

        /// <summary>
        /// Per-row extra info that holds the user comment. It can be null, and the Comment property
        /// and column 26 both check for that.
        /// </summary>
        private readonly WatchlistTableItemAdditionalInfo additionalInfo;

        internal const int COLUMN_Name = 0;

        /// <summary>
        /// GetCellValue uses index 26 to return the row's comment text, not an underlying symbol.
        /// </summary>
        internal const int COLUMN_UnderlyingSymbol = 26;

        /// <summary>
        /// Indices 30 to 32 return the LocalizedCode of buttonActions[0], [1] and [2]. The array
        /// passed to the constructor therefore needs at least three entries before those columns
        /// are read.
        /// </summary>
        internal const int COLUMN_AddTrendLine = 30;

        internal const int COLUMN_RemoveTrendLine = 31;

        internal const int COLUMN_ToggleTrendLine = 32;

        /// <summary>
        /// GetCellValue uses index 52 to return the alert usage count from symbolUsageCounter.
        /// </summary>
        internal const int COLUMN_ConnectionName = 52;

        /// <summary>
        /// Static, so it applies to every row. It is passed to FormatQuantity for the size, volume
        /// and open-interest columns, but not for the position column, which always passes false.
        /// </summary>
        public static bool DisplayFractionSymbol;

        /// <summary>
        /// Indexed by position in GetCellValue: 0 adds, 1 removes and 2 toggles a trend line.
        /// </summary>
        private readonly WatchlistPanelButtonAction[] buttonActions;

        /// <summary>
        /// Set only in UpdateIfExpired, and only for TrendLine symbols, from the name stored in the
        /// symbol's additional info. Columns 34 to 36 read it, and Subscribe and Unsubscribe attach
        /// or detach its NewLast and NewDayBar handlers.
        /// </summary>
        private Symbol underlyingSymbol;

        /// <summary>
        /// The signed position quantity: positive for Buy, negative otherwise, NaN when there is
        /// none. The constructor starts it at NaN so column 37 shows empty until UpdatePosition
        /// finds a position.
        /// </summary>
        private double position;

        /// <summary>
        /// NetPnL of the matched position, or GrossPnL when NetPnL is null, or null without a
        /// position. Column 38 shows an empty cell while it is null.
        /// </summary>
        private PnLItem positionPnL;

        /// <summary>
        /// If True quantity will be displayed in lots; otherwise in units.
        /// </summary>
        public static bool DisplayQuantityInLots { get; set; } = false;

        /// <summary>
        /// The same object as DataObject viewed as a Symbol. Setting it replaces DataObject but
        /// does not move the event subscriptions.
        /// </summary>
        public override Symbol CurrentSymbol { get => (Symbol)this.DataObject; set => this.DataObject = value; }

        public WatchlistTableItemAdditionalInfo AdditionalInfo => this.additionalInfo;

        /// <summary>
        /// Reads and writes go through the row's additional info, so with no additional info the
        /// comment is always null and assignments are dropped.
        /// </summary>
        public string Comment
        {
            get
            {
                // An empty string is reported as null, so callers see one value for "no comment".
                if (this.AdditionalInfo != null && !string.IsNullOrEmpty(this.AdditionalInfo.Comment))
                    return this.AdditionalInfo.Comment;

                return null;
            }
            set
            {
                // The value is stored as given, and an empty string becomes null again on read.
                if (this.AdditionalInfo != null)
                    this.AdditionalInfo.Comment = value;
            }
        }

        /// <summary>
        /// Each entry's MenuIndex sets its place in the column menu, independent of its place in
        /// this list. For example, the last-update-time entry uses 950 although it follows the 2800
        /// entry. Entries with Visible = true are shown by default.
        /// </summary>
        private static readonly List<TableColumnDefinition> watchlistColumnsDefinition = new()
        {
            new TableColumnDefinition(loc.key("NAME_COLUMN"), TableComparingType.TEXT, 70, visible: true, allowGrouping: false)
            {
                // The first column uses a fixed width of 150, overriding the width of 70 passed to
                // the constructor.
                HeaderToolTip = loc.key("WatchlistPanel.Column.SymbolTooltip"),
                Width = 150,
                MenuIndex = 100
            },
            new TableColumnDefinition(loc.key("PO_Description"), TableComparingType.TEXT, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.DescriptionTooltip"),
                MenuIndex = 200
            },
            new TableColumnDefinition(loc.key("PO_SecType"), TableComparingType.TEXT, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                AllowGrouping = true,
                HeaderToolTip = loc.key("WatchlistPanel.Column.TypeTooltip"),
                MenuIndex = 300
            },
            new TableColumnDefinition(loc.key("PO_Expiration"), TableComparingType.DATETIME, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                AllowGrouping = true,
                HeaderToolTip = loc.key("WatchlistPanel.Column.ExpirationTooltip"),
                MenuIndex = 400
            },
            new TableColumnDefinition(loc.key("PO_Strike"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.StrikeTooltip"),
                MenuIndex = 500
            },
            new TableColumnDefinition(loc.key("PO_PrimaryExchange"), TableComparingType.TEXT, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                AllowGrouping = true,
                HeaderToolTip = loc.key("WatchlistPanel.Column.ExchangeTooltip"),
                MenuIndex = 600
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Last"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                HeaderToolTip = loc.key("WatchlistPanel.Column.LastTooltip"),
                MenuIndex = 700
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.LastSize"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.LastSizeTooltip"),
                MenuIndex = 800
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.LastDateTime"), TableComparingType.DATETIME, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.LastDateTimeTooltip"),
                MenuIndex = 900
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Bid"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                HeaderToolTip = loc.key("WatchlistPanel.Column.BidTooltip"),
                MenuIndex = 1000
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.BidSize"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.BidSizeTooltip"),
                MenuIndex = 1100
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Ask"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                HeaderToolTip = loc.key("WatchlistPanel.Column.AskTooltip"),
                MenuIndex = 1200
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.AskSize"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.AskSizeTooltip"),
                MenuIndex = 1300
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Spread"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.SpreadTooltip"),
                MenuIndex = 1400
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.SpreadPercentage"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.SpreadPercentageTooltip"),
                MenuIndex = 1500
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Change"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.ChangeTooltip"),
                MenuIndex = 1600
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Percentage"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                HeaderToolTip = loc.key("WatchlistPanel.Column.PercentageTooltip"),
                MenuIndex = 1700
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Open"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.OpenTooltip"),
                MenuIndex = 1800
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.High"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.HighTooltip"),
                MenuIndex = 1900
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Low"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.LowTooltip"),
                MenuIndex = 2000
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.PrevClose"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.PrevCloseTooltip"),
                MenuIndex = 2100
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.PrevSettlement"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.PrevSettlementTooltip"),
                MenuIndex = 2200
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Volume"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                HeaderToolTip = loc.key("WatchlistPanel.Column.VolumeTooltip"),
                MenuIndex = 2300
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.OpenInterest"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                AllowGrouping = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.OpenInterest"),
                MenuIndex = 2400
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Trades"), TableComparingType.INTEGER, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.TradesTooltip"),
                MenuIndex = 2450
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Ticks"), TableComparingType.INTEGER, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.TicksTooltip"),
                MenuIndex = 2500
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Comment"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.CommentTooltip"),
                MenuIndex = 2600
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Connection"), TableComparingType.TEXT, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                AllowGrouping = true,
                HeaderToolTip = loc.key("WatchlistPanel.Column.ConnectionTooltip"),
                MenuIndex = 2700
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.LastTradeTime"), TableComparingType.TEXT, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                AllowGrouping = true,
                HeaderToolTip = loc.key("WatchlistPanel.Column.LastTradeTimeTooltip"),
                MenuIndex = 2800
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.LastUpdateTime"), TableComparingType.DATETIME, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.LastUpdateTimeTooltip"),
                MenuIndex = 950
            },
            new TableColumnDefinition(loc.key("PO_TrendLine"), TableComparingType.DATETIME, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.TrendLineTooltip"),
                MenuIndex = 975
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Mark"), TableComparingType.TEXT, 70, true, false)
            {
                Visible = true,
                HeaderToolTip = loc.key("WatchlistPanel.Column.Mark"),
                MenuIndex = 2800
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.MarkSize"), TableComparingType.TEXT, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.Mark"),
                MenuIndex = 2900
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.FundingRate"), TableComparingType.TEXT, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.Mark"),
                MenuIndex = 3000
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.NextFundingIn"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.NextFundingIn"),
                MenuIndex = 2450
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.NettingPosition"), TableComparingType.TEXT, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                AllowGrouping = true,
                HeaderToolTip = loc.key("WatchlistPanel.Column.NettingPosition"),
                MenuIndex = 3100
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.NettingPositionPnL"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.NettingPositionPnL"),
                MenuIndex = 3200
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.QuoteAssetVolume"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.QuoteAssetVolume"),
                MenuIndex = 3300
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Range"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.Range"),
                MenuIndex = 3400
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Net"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.Net"),
                MenuIndex = 3500
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.RangeTicks"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.RangeTicks"),
                MenuIndex = 1310
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.NetTicks"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.NetTicks"),
                MenuIndex = 1320
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Tick"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.Tick"),
                MenuIndex = 2410
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.TickCost"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.TickCost"),
                MenuIndex = 2310
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.PointValue"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.PointValue"),
                MenuIndex = 1710
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.MinTick"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.MinTick"),
                MenuIndex = 1720
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Root"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.Root"),
                MenuIndex = 1730
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Step"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.Root"),
                MenuIndex = 1740
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.StepTicks"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.Root"),
                MenuIndex = 1750
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.Rounding"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.Rounding"),
                MenuIndex = 1760
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.PrintTickSize"), TableComparingType.NUMERIC, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.PrintTickSize"),
                MenuIndex = 1770
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.VariableTick"), TableComparingType.TEXT, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.VariableTick"),
                MenuIndex = 2412
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.VariableTickCost"), TableComparingType.TEXT, 70, visible: true, allowGrouping: false)
            {
                Visible = false,
                HeaderToolTip = loc.key("WatchlistPanel.Column.VariableTickCost"),
                MenuIndex = 2411
            },
            new TableColumnDefinition(loc.key("WatchlistPanel.Column.FundingTime"), TableComparingType.TIME, 70, visible: true, allowGrouping: false)
            {
                Visible = true,
                HeaderToolTip = loc.key("WatchlistPanel.Column.FundingTime"),
                MenuIndex = 3010
            }
        };

        /// <summary>
        /// Maps each symbol to the number of subscribed alerts that reference it. OnAlertsUpdated
        /// replaces the whole dictionary rather than editing it, so GetCellValue reads either the
        /// old map or the fully built new one.
        /// </summary>
        private static Dictionary<Symbol, int> symbolUsageCounter = new Dictionary<Symbol, int>();

        /// <summary>
        /// Runs once for the type, so a single static handler keeps the shared usage counts current
        /// for every row.
        /// </summary>
        static WatchlistTableItem()
        {
            Application.Instance.Alerts.Updated += OnAlertsUpdated;
        }

        /// <summary>
        /// Turns off UseUniqueIdFromDataObject, so the row's id does not come from the Symbol it
        /// wraps.
        /// </summary>
        public WatchlistTableItem()
        {
            this.UseUniqueIdFromDataObject = false;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the id setting applies here too.
        /// </summary>
        public WatchlistTableItem(Symbol symbol, WatchlistTableItemAdditionalInfo additionalInfo, WatchlistPanelButtonAction[] buttonActions) : this()
        {
            this.DataObject = symbol;
            this.additionalInfo = additionalInfo;
            this.buttonActions = buttonActions;

            // NaN marks "no position yet", and column 37 shows that as an empty cell.
            this.position = double.NaN;
        }

        /// <summary>
        /// Re-resolves the row's symbol through Core by its own info, so the row holds the instance
        /// Core currently returns. Expired symbols are detached. Otherwise the trend-line
        /// underlying symbol is resolved and the event handlers are attached. Either way the row is
        /// redrawn.
        /// </summary>
        public void UpdateIfExpired()
        {
            // DataObject must already be a Symbol here. The next line calls CreateInfo on it
            // without a null check.
            var newSymbol = this.DataObject as Symbol;
            newSymbol = Core.Instance.GetSymbol(newSymbol.CreateInfo());
            // The row is rebound before the checks below, so an expired symbol stays in DataObject
            // even though its events are detached.
            this.DataObject = newSymbol;

            if (newSymbol.State == BusinessObjectState.Expired)
                Unsubscribe(newSymbol);
            else
            {
                // The underlying symbol has to be set before Subscribe, because Subscribe also
                // attaches handlers to it.
                if (newSymbol.SymbolType == SymbolType.TrendLine)
                    this.underlyingSymbol = this.GetUnderlyingTrendLineSymbolFromSymbol(newSymbol);

                Subscribe(newSymbol);
            }

            // Calls the base OnUpdate directly, so the redraw happens for expired and live symbols
            // alike.
            base.OnUpdate();
        }

        /// <summary>
        /// Returns a native value for sorting and a display string for the given column index. An
        /// unknown index, or a null symbol, yields (null, null). Most numeric columns use an empty
        /// string for NaN or missing data, and the final step fills any still-null text from the
        /// native value's ToString.
        /// </summary>
        public override (object, string) GetCellValue(int columnIndex, bool requireFormattedValue = true)
        {
            Symbol symbol = (Symbol)this.DataObject;
            string formattedValue = null;
            object nativeValue = null;
            // Without a symbol every column is (null, null), even when requireFormattedValue is
            // set.
            if (symbol is null)
                return (nativeValue, formattedValue);

            switch (columnIndex)
            {
                case 0: nativeValue = symbol.Name; break;
                case 1: nativeValue = symbol.Description; break;
                case 2: nativeValue = symbol.SymbolType; break;
                case 3:
                    // A default ExpirationDate means "no expiration" and shows as an empty cell,
                    // while the native value stays the default date for sorting.
                    if (symbol.ExpirationDate == default)
                        formattedValue = string.Empty;
                    else
                        formattedValue = Core.Instance.TimeUtils.GetFormatedDate(symbol.ExpirationDate);
                    nativeValue = symbol.ExpirationDate; break;
                case 4:
                    // Only a zero strike gets an empty string. Any other strike keeps a null text,
                    // so the fallback at the end uses the double's ToString; for example, 25.5
                    // becomes "25.5".
                    if (symbol.StrikePrice == 0)
                        formattedValue = string.Empty;
                    nativeValue = symbol.StrikePrice; break;
                // Exchange may be null, which gives a null native value and, through the fallback,
                // a null display text.
                case 5: nativeValue = symbol?.Exchange?.ExchangeName; break;
                case 6:
                    if (double.IsNaN(symbol.Last))
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.FormatPrice(symbol.Last);
                    nativeValue = symbol.Last; break;
                case 7:
                    if (double.IsNaN(symbol.LastSize))
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.FormatQuantity(symbol.LastSize, DisplayQuantityInLots, DisplayFractionSymbol);
                    nativeValue = symbol.LastSize; break;

                case 8:
                    if (symbol.LastDateTime == default)
                        formattedValue = string.Empty;
                    else
                        formattedValue = Core.Instance.TimeUtils.GetFormatedDateTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(symbol.LastDateTime));
                    nativeValue = symbol.LastDateTime; break;

                case 9:
                    if (double.IsNaN(symbol.Bid))
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.FormatPrice(symbol.Bid);
                    nativeValue = symbol.Bid; break;
                case 10:
                    if (double.IsNaN(symbol.BidSize))
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.FormatQuantity(symbol.BidSize, DisplayQuantityInLots, DisplayFractionSymbol);
                    nativeValue = symbol.BidSize; break;

                case 11:
                    if (double.IsNaN(symbol.Ask))
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.FormatPrice(symbol.Ask);
                    nativeValue = symbol.Ask; break;
                case 12:
                    if (double.IsNaN(symbol.AskSize))
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.FormatQuantity(symbol.AskSize, DisplayQuantityInLots, DisplayFractionSymbol);
                    nativeValue = symbol.AskSize; break;

                case 13:
                    var spread = symbol.Spread;
                    if (double.IsNaN(spread))
                        formattedValue = string.Empty;
                    else
                        formattedValue = spread.Format(0, false);
                    nativeValue = spread;
                    break;
                case 14:
                    var pctSpread = symbol.SpreadPercentage;
                    if (double.IsNaN(pctSpread))
                        formattedValue = string.Empty;
                    else
                        formattedValue = pctSpread.Format(2, false);
                    nativeValue = pctSpread;
                    break;
                case 15:
                    var change = symbol.Change;
                    if (double.IsNaN(change))
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.FormatPrice(symbol.Change);
                    nativeValue = change;
                    break;
                case 16:
                    var changeRatio = symbol.ChangePercentage;
                    if (double.IsNaN(changeRatio))
                        formattedValue = string.Empty;
                    else
                    {
                        // Values between -0.01 and 0 are snapped to 0 before formatting, so a
                        // change of -0.004 prints as zero without a minus sign. The snapped value
                        // is also what gets returned as native.
                        if (changeRatio < 0 && changeRatio > -0.01)
                            changeRatio = 0; // workaround to remove "-0,00%" from output

                        formattedValue = changeRatio.Format(2, false);
                    }
                    nativeValue = changeRatio;
                    break;
                case 17:
                    if (double.IsNaN(symbol.Open))
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.FormatPrice(symbol.Open);
                    nativeValue = symbol.Open; break;
                case 18:
                    if (double.IsNaN(symbol.High))
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.FormatPrice(symbol.High);
                    nativeValue = symbol.High; break;
                case 19:
                    if (double.IsNaN(symbol.Low))
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.FormatPrice(symbol.Low);
                    nativeValue = symbol.Low; break;

                case 20:
                    if (double.IsNaN(symbol.PrevClose))
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.FormatPrice(symbol.PrevClose);

                    nativeValue = symbol.PrevClose; break;

                case 21:

                    if (double.IsNaN(symbol.PrevSettlement))
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.FormatPrice(symbol.PrevSettlement);
                    nativeValue = symbol.PrevSettlement; break;

                case 22:
                    // A volume of 0 is also shown empty, unlike the price columns, which blank
                    // only NaN.
                    if (symbol.Volume.IsNanOrDefault())
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.FormatQuantity(symbol.Volume, DisplayQuantityInLots, DisplayFractionSymbol);
                    nativeValue = symbol.Volume; break;
                case 23:
                    if (double.IsNaN(symbol.OpenInterest))
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.FormatQuantity(symbol.OpenInterest, DisplayQuantityInLots, DisplayFractionSymbol);
                    nativeValue = symbol.OpenInterest; break;
                case 24:
                    // A count of 0 shows an empty cell, but the native value stays 0 for sorting.
                    if (symbol.Trades == 0)
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.Trades.ToString();
                    nativeValue = symbol.Trades; break;
                case 25:
                    if (symbol.Ticks == 0)
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.Ticks.ToString();
                    nativeValue = symbol.Ticks; break;
                case COLUMN_UnderlyingSymbol:
                    // Returns the comment text as the native value, and the fallback at the end
                    // copies it into the text. Without a comment, the column's default native
                    // value is used with an empty display.
                    if (!string.IsNullOrEmpty(this.additionalInfo?.Comment))
                        nativeValue = this.additionalInfo.Comment;
                    else
                    {
                        formattedValue = string.Empty;
                        nativeValue = this.GetDefaultValueForColumn(columnIndex);
                    }
                    break;
                case 27:
                    // Looks the connection up by the symbol's ConnectionId. A missing connection
                    // gives null native and text.
                    nativeValue = Core.Instance.Connections[symbol.ConnectionId]?.Name;
                    break;
                case 28: // LastTradeTime
                    if (symbol.LastDateTime == default)
                        formattedValue = string.Empty;
                    else
                        formattedValue = Core.Instance.TimeUtils.GetFormatedLongTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(symbol.LastDateTime));
                    nativeValue = symbol.LastDateTime;
                    break;
                case 29: // LastUpdateTime
                    // Takes the later of the last-trade and quote timestamps by comparing ticks.
                    // For example, a last trade at 10:00:05 and a quote at 10:00:07 give 10:00:07.
                    // When both are default the result is default and the cell is empty.
                    var utcTime = (symbol is not null && (symbol.LastDateTime != default || symbol.QuoteDateTime != default)) ? new DateTime(Math.Max(symbol.LastDateTime.Ticks, symbol.QuoteDateTime.Ticks)) : default;
                    nativeValue = utcTime;
                    // The native value stays in UTC, and only the text is converted to the
                    // selected time zone.
                    formattedValue = utcTime != default ? Core.Instance.TimeUtils.GetFormatedLongTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(utcTime)) : string.Empty;
                    break;
                case COLUMN_AddTrendLine:
                    nativeValue = this.buttonActions[0].LocalizedCode;
                    break;
                case COLUMN_RemoveTrendLine:
                    nativeValue = this.buttonActions[1].LocalizedCode;
                    break;
                case COLUMN_ToggleTrendLine:
                    nativeValue = this.buttonActions[2].LocalizedCode;
                    break;
                case 33:
                    if (double.IsNaN(symbol.AverageTradedPrice))
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.FormatPrice(symbol.AverageTradedPrice);
                    nativeValue = symbol.AverageTradedPrice; break;
                case 34:
                    // A resolved underlying symbol takes precedence, and its name fills both
                    // values. Otherwise the symbol's Root is shown, with an empty string for null
                    // or empty roots.
                    if (this.underlyingSymbol != null)
                    {
                        nativeValue = underlyingSymbol.Name;
                        formattedValue = underlyingSymbol.Name;
                    }
                    else
                    {
                        nativeValue = symbol.Root;
                        if (string.IsNullOrEmpty(symbol.Root))
                            formattedValue = string.Empty;
                        else
                            formattedValue = symbol.Root;
                    }
                    break;
                case 35:
                    // Null without an underlying symbol. The text is empty when there is no
                    // underlying or its Last is NaN or default.
                    nativeValue = this.underlyingSymbol?.Last;
                    if (this.underlyingSymbol != null && !underlyingSymbol.Last.IsNanOrDefault())
                        formattedValue = underlyingSymbol.FormatPrice(underlyingSymbol.Last);
                    else
                        formattedValue = string.Empty;
                    break;
                case 36:
                    // Both lasts must be present. For example, a trend line at 101.5 over an
                    // underlying at 100.0 gives 1.5, formatted with the row symbol's price format.
                    if (this.underlyingSymbol != null && symbol != null && !underlyingSymbol.Last.IsNanOrDefault() && !symbol.Last.IsNanOrDefault())
                    {
                        double diff = symbol.Last - underlyingSymbol.Last;
                        nativeValue = diff;
                        formattedValue = symbol.FormatPrice(diff);
                    }
                    else
                        formattedValue = string.Empty;
                    break;
                case 37: // position
                    {
                        nativeValue = this.position;
                        // The sign carries the side: a sell of 5 shows as -5. The fraction symbol
                        // is always off for this column.
                        formattedValue = double.IsNaN(this.position) ? string.Empty : symbol.FormatQuantity(this.position, DisplayQuantityInLots, displayFractionSymbol: false);
                        break;
                    }
                case 38: // position PnL
                    {
                        if (this.positionPnL == null)
                        {
                            formattedValue = string.Empty;
                            nativeValue = this.GetDefaultValueForColumn(columnIndex);
                        }
                        else
                        {
                            // PnLItem formats itself, and its Value is used for sorting.
                            formattedValue = this.positionPnL.Format();
                            nativeValue = this.positionPnL.Value;
                        }
                        break;
                    }
                case 39:
                    if (double.IsNaN(symbol.Mark))
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.FormatPrice(symbol.Mark);
                    nativeValue = symbol.Mark;
                    break;
                case 40:
                    if (double.IsNaN(symbol.MarkSize))
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.FormatQuantity(symbol.MarkSize, DisplayQuantityInLots, DisplayFractionSymbol);
                    nativeValue = symbol.MarkSize;
                    break;
                case 41:
                    // The rate is scaled by 100 and followed by a localized suffix. For example,
                    // 0.0001 shows as 0.01 with that suffix. The native value is scaled the same
                    // way, so a NaN rate gives a NaN native value.
                    formattedValue = !double.IsNaN(symbol.FundingRate) ? $"{symbol.FundingRate * 100}{loc.key("WatchlistPanel.Column.FundingRatePercent")}" : string.Empty;
                    nativeValue = symbol.FundingRate * 100;
                    break;
                case 42:
                    // Column: Quote Asset Volume
                    if (symbol.QuoteAssetVolume.IsNanOrDefault())
                        formattedValue = string.Empty;
                    else
                        formattedValue = symbol.FormatQuoteAssetVolume(symbol.QuoteAssetVolume);

                    nativeValue = symbol.QuoteAssetVolume;
                    break;
                case 43:
                    // RANGE
                    if (symbol.GetRangeValue().IsNanOrDefault())
                    {
                        formattedValue = string.Empty;
                        break;
                    }

                    nativeValue = symbol.GetRangeValue();
                    formattedValue = symbol.FormatPrice(Convert.ToDouble(nativeValue));
                    break;
                case 44:
                    // RANGE_TICKS
                    if (symbol.GetTickRange().IsNanOrDefault())
                    {
                        formattedValue = string.Empty;
                        break;
                    }

                    // No text is set here, so the final fallback uses the tick count's ToString.
                    nativeValue = symbol.GetTickRange();
                    break;
                case 45:
                    // NET
                    if (symbol.GetRange().IsNanOrDefault())
                    {
                        formattedValue = string.Empty;
                        break;
                    }

                    nativeValue = symbol.GetRange();
                    formattedValue = symbol.FormatPrice(Convert.ToDouble(nativeValue));
                    break;
                case 46:
                    // CHANGE
                    if (symbol.GetChangeValue().IsNanOrDefault())
                    {
                        formattedValue = string.Empty;
                        break;
                    }

                    nativeValue = symbol.GetChangeValue();
                    formattedValue = symbol.FormatPrice(Convert.ToDouble(nativeValue));
                    break;
                case 47:
                    // CHANGE_TICKS
                    if (symbol.GetTickChange().IsNanOrDefault())
                    {
                        formattedValue = string.Empty;
                        break;
                    }

                    // As with column 44, the text comes from the fallback ToString of the tick
                    // count.
                    nativeValue = symbol.GetTickChange();
                    break;
                case 48:
                    // TickSize is formatted with maximum precision, so small ticks are not rounded
                    // away by the price format.
                    if (symbol.TickSize.IsNanOrDefault())
                        formattedValue = string.Empty;
                    else
                    {
                        nativeValue = symbol.TickSize;
                        formattedValue = symbol.TickSize.FormatPriceWithMaxPrecision();
                    }
                    break;
                case 49:
                    // Fixed quoting has no variable tick table, so the cell is empty. Otherwise
                    // the cost of the first VariableTickList entry is shown, and a null list or
                    // entry gives an empty text.
                    if (symbol.QuotingType == SymbolQuotingType.Fixed)
                        formattedValue = string.Empty;
                    else
                    {
                        var variableTickCost = symbol.VariableTickList?.FirstOrDefault()?.TickCost;
                        nativeValue = variableTickCost;
                        formattedValue = variableTickCost?.FormatPriceWithMaxPrecision() ?? string.Empty;
                    }
                    break;
                case 50:
                    if (symbol != null && symbol.FundingTime != default)
                    {
                        // Time remaining until funding, measured against the current UTC time.
                        // Once the funding time has passed, the TimeSpan becomes negative.
                        var time = symbol.FundingTime.Value - Core.Instance.TimeUtils.DateTimeUtcNow;
                        nativeValue = time;
                        formattedValue = Core.Instance.TimeUtils.GetFormatedLongTime(time);
                    }
                    else
                    {
                        formattedValue = string.Empty;
                        nativeValue = default(TimeSpan);
                    }
                    break;
                case 51:
                    if (symbol != null && symbol.FundingTime != default)
                    {
                        // Unlike column 50, this shows the funding moment itself, converted from
                        // UTC to the selected time zone.
                        DateTime fundingTime = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(symbol.FundingTime.Value);
                        nativeValue = fundingTime;
                        formattedValue = Core.Instance.TimeUtils.GetFormatedLongTime(fundingTime);
                    }
                    else
                    {
                        formattedValue = string.Empty;
                        nativeValue = default(DateTime);
                    }
                    break;
                // This case is indexed by COLUMN_ConnectionName (52), but it returns how many
                // subscribed alerts reference this symbol, and 0 when none do. Index 52 is the
                // VariableTickCost entry in the column list.
                case COLUMN_ConnectionName:
                    // A symbol with no entry gives 0, so rows not used by any alert show 0.
                    nativeValue = symbolUsageCounter.GetValueOrDefault(symbol);
                    break;
            }

            // Fills the text from ToString for cases that set only a native value. It is skipped
            // when the caller passes false or an empty string was already chosen.
            if (requireFormattedValue && formattedValue is null && nativeValue != null)
                formattedValue = nativeValue.ToString();

            return (nativeValue, formattedValue);
        }

        /// <summary>
        /// Detaches the row's event handlers before the base cleanup, so the symbol's events stop
        /// calling OnUpdate on this row.
        /// </summary>
        public override void Dispose()
        {
            var symbol = DataObject as Symbol;
            if (symbol != null)
            {
                Unsubscribe(symbol);
            }

            base.Dispose();
        }

        /// <summary>
        /// Looks up the symbol's position on its connection and stores the signed quantity and PnL.
        /// A redraw is raised only when one of them changed. Any exception, including
        /// SingleOrDefault finding more than one match, is logged and the stored values are left
        /// unchanged.
        /// </summary>
        internal void UpdatePosition()
        {
            try
            {
                Symbol symbol = CurrentSymbol;
                if (symbol == null)
                    return;

                // Symbols with Consolidation or Netting type are skipped, so their position
                // columns keep their earlier values.
                if (symbol.NettingType == NettingType.Consolidation || symbol.NettingType == NettingType.Netting)
                    return;

                Account[] accounts = symbol.Connection?.BusinessObjects?.Accounts;
                // Only a connection with zero or one account is handled. With several accounts the
                // method returns, and the position is left as it was.
                if (accounts is null || accounts.Length > 1)
                    return;

                Account account = accounts.FirstOrDefault();
                // With zero accounts, account is null and this check passes, so the position
                // lookup still runs.
                if (account?.NettingType == NettingType.Consolidation || account?.NettingType == NettingType.Netting)
                    return;

                // Matches by connection id and by IsSameAs on the symbol. SingleOrDefault throws
                // when two positions match, and the catch below handles that.
                Position position = symbol.Connection?.BusinessObjects?.Positions?.SingleOrDefault(x => x.Connection.Id == symbol.ConnectionId && symbol.IsSameAs(x.Symbol));
                double newPosition = position is null
                    ? double.NaN
                    : (position.Side == Side.Buy
                        ? position.Quantity
                        : -position.Quantity);
                // NetPnL is preferred, and GrossPnL is used only when NetPnL is null.
                var newPositionPnL = position?.NetPnL ?? position?.GrossPnL;

                // The change is computed before the fields are overwritten. Equals handles null
                // PnL items on either side.
                bool needUpdate = this.position != newPosition || !Equals(this.positionPnL, newPositionPnL);
                this.position = newPosition;
                this.positionPnL = newPositionPnL;
                if (needUpdate)
                    base.OnUpdate();
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex); // just in case
            }
        }
        /// <summary>
        /// Attaches one OnUpdate handler to each of four events on the row's symbol. Method-group
        /// conversion picks the ObserveTrendlineUpdate overload that matches each event. The
        /// underlying symbol gets only NewLast and NewDayBar.
        /// </summary>
        private void Subscribe(Symbol symbol)
        {
            if (symbol is not null)
            {
                symbol.NewLast += ObserveTrendlineUpdate;
                symbol.NewQuote += ObserveTrendlineUpdate;
                symbol.NewDayBar += ObserveTrendlineUpdate;
                symbol.NewMark += ObserveTrendlineUpdate;
            }

            if (this.underlyingSymbol is not null)
            {
                this.underlyingSymbol.NewLast += UnderlyingTrendlineSymbolNewLast;
                this.underlyingSymbol.NewDayBar += UnderlyingTrendlineSymbolNewDayBar;
            }
        }

        /// <summary>
        /// Detaches the same handlers that Subscribe attached. It uses the current
        /// underlyingSymbol, so that field must still refer to the instance that was subscribed.
        /// </summary>
        private void Unsubscribe(Symbol symbol)
        {
            if (symbol is not null)
            {
                symbol.NewLast -= this.ObserveTrendlineUpdate;
                symbol.NewQuote -= this.ObserveTrendlineUpdate;
                symbol.NewDayBar -= this.ObserveTrendlineUpdate;
                symbol.NewMark -= this.ObserveTrendlineUpdate;
            }

            if (this.underlyingSymbol is not null)
            {
                this.underlyingSymbol.NewLast -= UnderlyingTrendlineSymbolNewLast;
                this.underlyingSymbol.NewDayBar -= UnderlyingTrendlineSymbolNewDayBar;
            }
        }

        /// <summary>
        /// Reads the underlying symbol's id from the symbol's additional info under
        /// COMMENT_UNDERLYINGSYMBOL and requests that symbol on the same connection. It returns
        /// null when there is no additional info, no such item, or a value that is not a string.
        /// </summary>
        private Symbol GetUnderlyingTrendLineSymbolFromSymbol(Symbol symbol)
        {
            if (symbol.AdditionalInfo is not null && symbol.AdditionalInfo.TryGetItem(Constants.COMMENT_UNDERLYINGSYMBOL, out var additionalInfoItem))
            {
                // The item is cast to AdditionalInfoItemBasic, and a non-string Value becomes null
                // through the "as" cast.
                var underlyingSymbolName = ((AdditionalInfoItemBasic)additionalInfoItem).Value as string;
                if (underlyingSymbolName != null)
                    return Core.Instance.GetSymbol(new GetSymbolRequestParameters() { SymbolId = underlyingSymbolName }, symbol.ConnectionId);
            }

            return null;
        }

        /// <summary>
        /// Each overload ignores its arguments and only calls OnUpdate, so any last, quote, day bar
        /// or mark triggers a full row redraw.
        /// </summary>
        private void ObserveTrendlineUpdate(Symbol symbol, Quote quote) => OnUpdate();
        private void ObserveTrendlineUpdate(Symbol symbol, Last last) => OnUpdate();
        private void ObserveTrendlineUpdate(Symbol symbol, DayBar bar) => OnUpdate();
        private void ObserveTrendlineUpdate(Symbol symbol, Mark mark) => OnUpdate();

        /// <summary>
        /// Underlying-symbol updates also redraw this row, which keeps columns 35 and 36 current.
        /// </summary>
        private void UnderlyingTrendlineSymbolNewLast(Symbol symbol, Last last) => OnUpdate();
        private void UnderlyingTrendlineSymbolNewDayBar(Symbol symbol, DayBar bar) => OnUpdate();

        /// <summary>
        /// Rebuilds the usage counts from all alerts whose status is Subscribed and publishes the
        /// result. Distinct makes each alert count a symbol at most once. For example, two
        /// subscribed alerts that both use X, one of them twice, give X a count of 2.
        /// </summary>
        private static void OnAlertsUpdated(object sender, Abstractions.CustomActions.AlertsManagerEventArgs e)
        {
            // Builds into a new local dictionary that shadows the static field, and swaps it in
            // only when it is complete.
            var symbolUsageCounter = new Dictionary<Symbol, int>();
            foreach (var alert in Application.Instance.Alerts.Where(x => x.Status == Abstractions.CustomActions.AlertMonitorStatus.Subscribed))
                foreach (var symbol in alert.ExpressionContainer.ExpressionLists
                                            .SelectMany(x => x.Expressions)
                                            .SelectMany(GetUsedSymbols)
                                            .Distinct()
                                            .ToList())
                    UpdateSymbolUsageCounter(symbol, ref symbolUsageCounter);

            // Assigns the fresh map in one step, which also drops symbols that no subscribed alert
            // uses any more.
            WatchlistTableItem.symbolUsageCounter = symbolUsageCounter;
        }

        /// <summary>
        /// Yields the symbol of the left operand, and also of the right operand for binary
        /// expressions, when the operand implements ICurrentSymbol. An expression may therefore
        /// yield zero, one or two symbols, and they may be null.
        /// </summary>
        internal static IEnumerable<Symbol> GetUsedSymbols(IExpression expr)
        {
            if (expr.LeftOperand is ICurrentSymbol leftSymbol)
                yield return leftSymbol.CurrentSymbol;
            // Only binary expressions have a right operand to check, so unary expressions
            // contribute at most the left symbol.
            if (expr is IBinaryExpression binaryExpression
                && binaryExpression.RightOperand is ICurrentSymbol rightSymbol)
                yield return rightSymbol.CurrentSymbol;
        }

        /// <summary>
        /// Adds one to the count for a symbol in the dictionary passed by reference.
        /// </summary>
        private static void UpdateSymbolUsageCounter(Symbol symbol, ref Dictionary<Symbol, int> symbolUsageCounter)
        {
            // TryAdd seeds 0 for a new key, so the increment below works for both first and repeat
            // occurrences. A null symbol is skipped, as it cannot be a dictionary key.
            if (symbol is null)
                return;
            symbolUsageCounter.TryAdd(symbol, 0);
            symbolUsageCounter[symbol]++;
        }
    }
}
