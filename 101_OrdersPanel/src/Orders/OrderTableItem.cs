/*
 * Turns one order into one row of the orders table. The constructor subscribes to the order's
 * Updated event and its symbol's NewQuote event, and both handlers call OnUpdate. Dispose removes
 * both handlers again. GetCellValue maps a column index to a raw value and a display string,
 * following the position of each entry in the static column list. A static flag, shared by every
 * row, switches quantity text between lots and plain quantity.
 */
namespace OrdersPanel.Orders
{
    using global::OrdersPanel.Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Renderers.Table;

    /// <summary>
    /// Table item that represents order in table.
    /// </summary>
    public class OrderTableItem : TableItem
    {
        /// <summary>
        /// Matches position 23 in the column list, the Additional parameters column, which case 23
        /// of GetCellValue fills from AdditionalInfo.
        /// </summary>
        protected const int ADDITIONAL_PARAMETERS_INDEX = 23;

        /// <summary>
        /// Gets or sets displaying of quantity in lots or quantity.
        /// </summary>
        public static bool DisplayQuantityInLots { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderTableItem"/> class without an order.
        /// </summary>
        public OrderTableItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderTableItem"/> class.
        /// </summary>
        /// <param name="order">Business object.</param>
        public OrderTableItem(IOrder order)
        {
            // GetCellValue, Dispose and the account and symbol getters all cast DataObject back to
            // IOrder, so it must hold the order itself.
            this.DataObject = order;
            order.Updated += this.OnOrderUpdated;
            // A quote on the symbol refreshes every row of that symbol. The Current price column
            // reads Bid or Ask and needs this. Dispose removes this handler and the one above;
            // while they are attached, the order and symbol hold references to this row.
            order.Symbol.NewQuote += this.OnorderNewQuote;
        }

        /// <summary>
        /// Handle the event when updated quote for symbol.
        /// </summary>
        /// <param name="symbol">Business object.</param>
        /// <param name="quote">Quote.</param>
        private void OnorderNewQuote(Symbol symbol, Quote quote)
        {
            // Ignores the symbol and quote arguments and simply asks for a refresh.
            this.OnUpdate();
        }

        /// <summary>
        /// Handle the event when updated order param.
        /// </summary>
        /// <param name="order">Business object.</param>
        private void OnOrderUpdated(IOrder order)
        {
            this.OnUpdate();
        }

        /// <summary>
        /// Gets the columns.
        /// </summary>
        /// <value>List of the columns.</value>
        public override List<TableColumnDefinition> ColumnsDefinition => columnsDefinition;

        /// <summary>
        /// Gets cell value. Тhe child must process this method, to specify the function of obtaining values for the corresponding columns.
        /// </summary>
        /// <param name="columnIndex">Column Index.</param>
        /// <param name="RequireFormattedValue">Indicates whether the formatted value is required.</param>
        /// <returns>Value.</returns>
        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            // An index outside 0 to 27 matches no case and returns (null, null). A row with no
            // order fails on the first member access.
            var order = (IOrder)this.DataObject;
            string formattedValue = null;
            // If formattedValue is still null at the end, it falls back to value.ToString() when
            // text is required. A case that sets string.Empty forces a blank cell instead.
            object value = null;
            switch (columnIndex)
            {
                case 0:
                    value = order.Account;
                    // Only the display text is masked by ProcessAccountName. The value stays the
                    // Account object.
                    if (Application.Instance.PrivacySettings.HideAccountName)
                    {
                        formattedValue = Application.Instance.PrivacySettings.ProcessAccountName(order.Account.GetCurrentName());
                    }
                    else
                    {
                        formattedValue = order.Account.GetCurrentName();
                    }

                    break;
                case 1:
                    value = order.Symbol.Name;
                    break;
                case 2:
                    value = order.Symbol.Description;
                    break;
                case 3:
                    value = order.Symbol.SymbolType;
                    break;
                case 4:
                    // default(DateTime) marks a symbol with no expiration. The cell shows blank,
                    // but the default date stays as the value.
                    if (order.Symbol.ExpirationDate == default(DateTime))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        // The stored time is treated as UTC and converted to the user's selected
                        // time zone before formatting.
                        formattedValue = Core.Instance.TimeUtils.GetFormatedDateTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(order.Symbol.ExpirationDate));
                    }

                    value = order.Symbol.ExpirationDate;
                    break;
                case 5:
                    // Only a non-spread symbol with strike 0 shows blank. A spread with strike 0
                    // falls through to the fallback and shows "0".
                    if (order.Symbol.SymbolType != SymbolType.Spread && order.Symbol.StrikePrice == 0)
                    {
                        formattedValue = string.Empty;
                    }

                    value = order.Symbol.StrikePrice;
                    break;
                case 6:
                    value = order.Side;
                    break;
                case 7:
                    // The value is the type id. The text comes from OrderType.Format, which
                    // receives the whole order.
                    value = order.OrderTypeId;
                    formattedValue = OrderType.Format(order);
                    break;
                case 8:
                    // The quantity is signed by side. A buy of 5 stays 5, and a sell of 5 becomes
                    // -5 in both the value and the text. Filled and remaining quantity below
                    // follow the same rule.
                    var totalQuantity = order.Side == Side.Buy ? order.TotalQuantity : -order.TotalQuantity;
                    value = totalQuantity;
                    formattedValue = order.Symbol.FormatQuantity(totalQuantity, DisplayQuantityInLots, false);
                    break;
                case 9:
                    var filledQuantity = order.Side == Side.Buy ? order.FilledQuantity : -order.FilledQuantity;
                    value = filledQuantity;
                    formattedValue = order.Symbol.FormatQuantity(filledQuantity, DisplayQuantityInLots, false);
                    break;
                case 10:
                    var remainingQuantity = order.Side == Side.Buy ? order.RemainingQuantity : -order.RemainingQuantity;
                    value = remainingQuantity;
                    formattedValue = order.Symbol.FormatQuantity(remainingQuantity, DisplayQuantityInLots, false);
                    break;
                case 11:
                    value = order.Price;
                    // An unset price (NaN or default) shows blank, while the raw value is kept.
                    if (order.Price.IsNanOrDefault())
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = order.Symbol.FormatPrice(order.Price);
                    }

                    break;
                case 12:
                    if (order.TriggerPrice.IsNanOrDefault())
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = order.Symbol.FormatPrice(order.TriggerPrice);
                    }

                    value = order.TriggerPrice;
                    break;
                case 13:
                    // The text comes from the time-in-force value combined with the order's
                    // expiration time.
                    formattedValue = order.TimeInForce.Format(order.ExpirationTime);
                    value = order.TimeInForce;
                    break;
                case 14:
                    value = order.Status;
                    break;
                case 15:
                    value = order.OriginalStatus;
                    break;
                case 16:
                    // A buy shows the Ask and a sell shows the Bid. If that quote is NaN, the text
                    // is blank but the value stays NaN.
                    var bidAskValue = order.Side == Side.Buy ? order.Symbol.Ask : order.Symbol.Bid;
                    if (!double.IsNaN(bidAskValue))
                    {
                        formattedValue = order.Symbol.FormatPrice(bidAskValue);
                    }
                    else
                    {
                        formattedValue = string.Empty;
                    }

                    value = bidAskValue;
                    break;
                case 17:
                    // Three cases. With no stop loss, the value is the column default and the text
                    // is blank. With one, the value is its price. With several, the value is the
                    // column default and the text lists every item.
                    if (order.StopLossItems.Length == 0)
                    {
                        value = this.GetDefaultValueForColumn(columnIndex);
                        formattedValue = string.Empty;
                    }
                    else if (order.StopLossItems.Length == 1)
                    {
                        // With exactly one item, the order's StopLoss property is read rather than
                        // the array element.
                        var stopLoss = order.StopLoss;
                        value = stopLoss.Price;
                        if (stopLoss.PriceMeasurement == PriceMeasurement.Offset)
                        {
                            // An offset-measured stop loss is formatted as an offset with
                            // OffsetFormat; otherwise it is formatted as a price.
                            formattedValue = order.Symbol.FormatOffset(stopLoss.Price, OrdersPanelConstsAndDefaults.OffsetFormat);
                        }
                        else
                        {
                            formattedValue = order.Symbol.FormatPrice(stopLoss.Price);
                        }

                        if (stopLoss.IsTrailing)
                        {
                            // The trailing label is appended only in the single-item case. The
                            // multi-item list below never adds it.
                            formattedValue += OrdersPanelConstsAndDefaults.TrailingStopLabel;
                        }
                    }
                    else
                    {
                        value = this.GetDefaultValueForColumn(columnIndex);
                        // Each item becomes its price or offset, then
                        // StopLossTpPriceAndQtySeparator, then its quantity. Items are joined with
                        // StopLossTakeProfitSeparator. For example, two items at 10 and 11 with
                        // quantity 1 each give "10", separator, "1", list separator, "11",
                        // separator, "1".
                        formattedValue = string.Join(OrdersPanelConstsAndDefaults.StopLossTakeProfitSeparator, order.StopLossItems.Select(x =>
                        (x.PriceMeasurement == PriceMeasurement.Offset ? order.Symbol.FormatOffset(x.Price, OrdersPanelConstsAndDefaults.OffsetFormat) : order.Symbol.FormatPrice(x.Price))
                        + OrdersPanelConstsAndDefaults.StopLossTpPriceAndQtySeparator + order.Symbol.FormatQuantity(x.Quantity, DisplayQuantityInLots, false)));
                    }

                    break;
                case 18:
                    // Follows the same three cases as the stop loss column above, but without the
                    // trailing label.
                    if (order.TakeProfitItems.Length == 0)
                    {
                        value = this.GetDefaultValueForColumn(columnIndex);
                        formattedValue = string.Empty;
                    }
                    else if (order.TakeProfitItems.Length == 1)
                    {
                        var takeProfit = order.TakeProfit;
                        value = takeProfit.Price;
                        if (takeProfit.PriceMeasurement == PriceMeasurement.Offset)
                        {
                            formattedValue = order.Symbol.FormatOffset(takeProfit.Price, OrdersPanelConstsAndDefaults.OffsetFormat);
                        }
                        else
                        {
                            formattedValue = order.Symbol.FormatPrice(takeProfit.Price);
                        }
                    }
                    else
                    {
                        value = this.GetDefaultValueForColumn(columnIndex);
                        formattedValue = string.Join(OrdersPanelConstsAndDefaults.StopLossTakeProfitSeparator, order.TakeProfitItems.Select(x =>
                        (x.PriceMeasurement == PriceMeasurement.Offset ? order.Symbol.FormatOffset(x.Price, OrdersPanelConstsAndDefaults.OffsetFormat) : order.Symbol.FormatPrice(x.Price))
                        + OrdersPanelConstsAndDefaults.StopLossTpPriceAndQtySeparator + order.Symbol.FormatQuantity(x.Quantity, DisplayQuantityInLots, false)));
                    }

                    break;
                case 19:
                    // An unset update time shows blank. Otherwise it is converted from UTC to the
                    // selected time zone, like the expiration date.
                    if (order.LastUpdateTime == default(DateTime))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = Core.Instance.TimeUtils.GetFormatedDateTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(order.LastUpdateTime));
                    }

                    value = order.LastUpdateTime;
                    break;
                case 20:
                    value = order.Id;
                    break;
                case 21:
                    value = order.GroupId;
                    break;
                case 22:
                    // Looks up the connection by id. The null-conditional yields null if the
                    // lookup returns null.
                    value = Core.Instance.Connections[order.ConnectionId]?.Name;
                    break;
                case 23:
                    // A null AdditionalInfo gives a null value, so the cell text is also null.
                    value = order.AdditionalInfo?.ToString();
                    break;
                case 24:
                    value = order.Comment;
                    break;
                case 25:
                    // Falls back to an empty string when either the symbol or its exchange is
                    // null.
                    value = order.Symbol?.Exchange?.ExchangeName ?? string.Empty;
                    break;
                case 26:
                    value = order.AverageFillPrice;
                    // Formatted with the symbol's maximum price precision rather than its regular
                    // price format.
                    formattedValue = order.Symbol?.FormatPriceWithMaxPrecision(order.AverageFillPrice) ?? string.Empty;
                    break;
                case 27:
                    // The notional comes from the symbol's CalculateValue, using the side, the
                    // execution price and the total unsigned quantity. Without a symbol it is NaN.
                    double notional = order.Symbol?.CalculateValue(order.Side, order.GetExecutionPrice(), order.TotalQuantity) ?? double.NaN;
                    // If the symbol or quoting currency is null, the text is null and the generic
                    // fallback below turns the number into text.
                    formattedValue = order.Symbol?.QuotingCurrency?.FormatPriceWithCurrency(notional, true);
                    value = notional;
                    break;
            }

            // Runs only when text is requested. Cases that set string.Empty keep it, because it is
            // not null. For example, Order ID, Status and Side are shown through ToString.
            if (RequireFormattedValue && formattedValue == null && value != null)
            {
                formattedValue = value.ToString();
            }

            return (value, formattedValue);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public override void Dispose()
        {
            // A template row without an order has nothing to unsubscribe.
            if (this.DataObject != null)
            {
                var currentOrder = (IOrder)this.DataObject;
                currentOrder.Updated -= this.OnOrderUpdated;
                // Reads the symbol from the order again. It must be the same Symbol the
                // constructor subscribed to, or this removal has no effect.
                currentOrder.Symbol.NewQuote -= this.OnorderNewQuote;
            }

            base.Dispose();
        }

        /// <summary>
        /// Gets or sets the current account.
        /// </summary>
        /// <value>The current account.</value>
        public override Account CurrentAccount
        {
            // Always follows the order, and is null when there is none. The setter ignores
            // assignments.
            get { return ((IOrder)this.DataObject)?.Account; }
            set { }
        }

        /// <summary>
        /// Gets or sets the current symbol.
        /// </summary>
        /// <value>The current symbol.</value>
        public override Symbol CurrentSymbol
        {
            // Always follows the order's symbol, and is null without an order. The setter ignores
            // assignments.
            get { return ((IOrder)this.DataObject)?.Symbol; }
            set { }
        }

        /// <summary>
        /// Column definitions of the orders table.
        /// </summary>
        private static List<TableColumnDefinition> columnsDefinition = new List<TableColumnDefinition>()
        {
            new TableColumnDefinition(loc.key("Account"), TableComparingType.String, 70, true, false) { AllowGrouping = true, HeaderToolTip = loc.key("Account of the order"), MenuIndex = 100 },
            new TableColumnDefinition(loc.key("Symbol"), TableComparingType.String, 70, true, false) { AllowGrouping = true, HeaderToolTip = loc.key("Symbol of the order"), MenuIndex = 200 },
            new TableColumnDefinition(loc.key("Description"), TableComparingType.String, 70, true, false) { Visible = false, AllowGrouping = true, HeaderToolTip = loc.key("Description of the symbol"), MenuIndex = 300 },
            new TableColumnDefinition(loc.key("Symbol type"), TableComparingType.String, 70, true, false) { Visible = false, AllowGrouping = true, HeaderToolTip = loc.key("Type of the symbol"), MenuIndex = 400 },
            new TableColumnDefinition(loc.key("Expiration date"), TableComparingType.DateTime, 70, true, false) { Visible = false, AllowGrouping = true, HeaderToolTip = loc.key("Expiration date of the symbol"), MenuIndex = 500 },
            new TableColumnDefinition(loc.key("Strike price"), TableComparingType.Double, 70, true, false) { Visible = false, HeaderToolTip = loc.key("Strike price of the symbol"), MenuIndex = 600 },
            new TableColumnDefinition(loc.key("Side"), TableComparingType.String, 70, true, false) { AllowGrouping = true, HeaderToolTip = loc.key("Side of the order"), MenuIndex = 700 },
            new TableColumnDefinition(loc.key("Order type"), TableComparingType.String, 70, true, false) { AllowGrouping = true, HeaderToolTip = loc.key("Type of the order"), MenuIndex = 800 },
            new TableColumnDefinition(loc.key("Quantity"), TableComparingType.Double, 70, true, false) { HeaderToolTip = loc.key("Total quantity of the order"), MenuIndex = 900 },
            new TableColumnDefinition(loc.key("Filled quantity"), TableComparingType.Double, 70, true, false) { HeaderToolTip = loc.key("Filled quantity of the order"), MenuIndex = 1000 },
            new TableColumnDefinition(loc.key("Remaining quantity"), TableComparingType.Double, 70, true, false) { HeaderToolTip = loc.key("Remaining quantity of the order"), MenuIndex = 1100 },
            new TableColumnDefinition(loc.key("Price"), TableComparingType.Double, 70, true, false) { HeaderToolTip = loc.key("Price of the order"), MenuIndex = 1200 },
            new TableColumnDefinition(loc.key("Trigger price"), TableComparingType.Double, 70, true, false) { HeaderToolTip = loc.key("Trigger price of the order"), MenuIndex = 1300 },
            new TableColumnDefinition(loc.key("TIF"), TableComparingType.String, 70, true, false) { AllowGrouping = true, HeaderToolTip = loc.key("Time in force of the order"), MenuIndex = 1400 },
            new TableColumnDefinition(loc.key("Status"), TableComparingType.String, 70, true, false) { Visible = false, AllowGrouping = true, HeaderToolTip = loc.key("Status of the order"), MenuIndex = 1500 },
            new TableColumnDefinition(loc.key("Original status"), TableComparingType.String, 70, true, false) { Visible = false, AllowGrouping = true, HeaderToolTip = loc.key("Original status of the order"), MenuIndex = 1600 },
            new TableColumnDefinition(loc.key("Current price"), TableComparingType.Double, 70, true, false) { Visible = false, HeaderToolTip = loc.key("Current market price"), MenuIndex = 1700 },
            new TableColumnDefinition(loc.key("SL"), TableComparingType.Double, 70, true, false) { HeaderToolTip = loc.key("Stop loss"), MenuIndex = 1800 },
            new TableColumnDefinition(loc.key("TP"), TableComparingType.Double, 70, true, false) { HeaderToolTip = loc.key("Take profit"), MenuIndex = 1900 },
            new TableColumnDefinition(loc.key("Date/Time"), TableComparingType.DateTime, 70, true, false) { Visible = false, HeaderToolTip = loc.key("Last update time of the order"), MenuIndex = 2000 },
            new TableColumnDefinition(loc.key("Order ID"), TableComparingType.String, 70, true, false) { Visible = false, HeaderToolTip = loc.key("Identifier of the order"), MenuIndex = 2100 },
            new TableColumnDefinition(loc.key("Group ID"), TableComparingType.String, 70, true, false) { Visible = false, AllowGrouping = true, HeaderToolTip = loc.key("Group identifier of the order"), MenuIndex = 2200 },
            new TableColumnDefinition(loc.key("Connection"), TableComparingType.String, 70, true, false) { AllowGrouping = true, HeaderToolTip = loc.key("Connection of the order"), MenuIndex = 2300 },
            new TableColumnDefinition(loc.key("Additional parameters"), TableComparingType.String, 70, true, false) { AllowGrouping = false, HeaderToolTip = loc.key("Additional parameters"), MenuIndex = 2400 },
            new TableColumnDefinition(loc.key("Comment"), TableComparingType.String, 70, true, false) { AllowGrouping = false, HeaderToolTip = loc.key("Comment of the order"), MenuIndex = 2500 },
            new TableColumnDefinition(loc.key("Exchange"), TableComparingType.String, 70, true, false) { AllowGrouping = true, Visible = false, HeaderToolTip = loc.key("Exchange of the symbol"), MenuIndex = 350 },
            new TableColumnDefinition(loc.key("Avg. fill price"), TableComparingType.Double, 70, true, false) { HeaderToolTip = loc.key("Avg. fill price"), MenuIndex = 2600 },
            new TableColumnDefinition(loc.key("Value"), TableComparingType.Double, 70, true, false) { Visible = false, HeaderToolTip = loc.key("Value of the order"), MenuIndex = 950 },
        };
    }
}
