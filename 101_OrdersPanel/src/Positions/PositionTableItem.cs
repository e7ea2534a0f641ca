/*
 * Presents one trading position as a table row. The constructor stores the position as the row's
 * data object and subscribes to events that should redraw it. GetCellValue maps a column index to
 * a raw value plus display text. Open positions listen to their symbol's last trades, quotes and
 * day bars, and to order additions and removals on the Core singleton; closed positions listen
 * only to their own Updated event. Every handler just calls OnUpdate, so cells are recomputed from
 * the position on each read rather than cached. Dispose detaches the handlers and clears the data
 * object, after which GetCellValue can no longer read a position.
 */
namespace OrdersPanel.Positions
{
    using System;
    using System.Collections.Generic;

    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Renderers.Table;

    public class PositionTableItem : TableItem
    {
        /// <summary>
        /// Read from the wrapped position, and null when the data object is not a Position, for
        /// example after Dispose. The setter discards assigned values, so the account cannot be
        /// changed through the row.
        /// </summary>
        public override Account CurrentAccount
        {
            get => this.DataObject is Position position ? position.Account : null;
            set { }
        }

        /// <summary>
        /// Same pattern as CurrentAccount: read from the position's symbol, with assignments
        /// ignored.
        /// </summary>
        public override Symbol CurrentSymbol
        {
            get => this.DataObject is Position position ? position.Symbol : null;
            set { }
        }

        /// <summary>
        /// Leaves DataObject unset and subscribes to no events, so CurrentAccount and CurrentSymbol
        /// return null.
        /// </summary>
        public PositionTableItem()
        {
        }

        /// <summary>
        /// Stores the position and wires the update events. The position must not be null, because
        /// its Updated event is accessed immediately.
        /// </summary>
        public PositionTableItem(Position position)
        {
            this.DataObject = position;
            position.Updated += Position_Updated; 
            // For a closed position the constructor stops here, so the row reacts only to the
            // position's own Updated event and not to market data or order changes.
            if (position is ClosedPosition)
            {
                return;
            }
            position.Symbol.NewLast += Symbol_NewLast;
            position.Symbol.NewQuote += Symbol_NewQuote;
            position.Symbol.NewDayBar += Symbol_NewDayBar;
            // These handlers are attached to the Core singleton, which keeps a reference to this
            // row until Dispose removes them.
            Core.Instance.OrderAdded += Core_OrderEvent;
            Core.Instance.OrderRemoved += Core_OrderEvent;
        }
         
        /// <summary>
        /// Handles both OrderAdded and OrderRemoved. Only orders whose connection id and position
        /// id both match this row's position trigger a redraw; orders belonging to other positions
        /// or connections are ignored.
        /// </summary>
        private void Core_OrderEvent(Order order)
        {
            if (this.DataObject is Position position && position.ConnectionId == order.ConnectionId && position.Id == order.PositionId)
            {
                this.OnUpdate();
            }
        }
         
        /// <summary>
        /// The market-data handlers ignore their arguments and only request a refresh, because
        /// price-dependent cells such as Current and the PnL columns are read fresh from the
        /// position in GetCellValue.
        /// </summary>
        private void Symbol_NewLast(Symbol symbol, Last last)
        {
            this.OnUpdate();
        }

        private void Symbol_NewQuote(Symbol symbol, Quote quote)
        {
            this.OnUpdate();
        }

        private void Symbol_NewDayBar(Symbol symbol, DayBar dayBar)
        {
            this.OnUpdate();
        }

        private void Position_Updated(Position position)
        {
            this.OnUpdate();
        }

        /// <summary>
        /// Removing a handler that was never added is a no-op in C#, so the symbol handlers are
        /// detached here even for closed positions, which never attached them. The Core handlers
        /// are removed outside the type check, so they are detached even when DataObject is already
        /// null. DataObject is cleared before base.Dispose runs.
        /// </summary>
        public override void Dispose()
        {
            if (this.DataObject is Position position)
            {
                position.Symbol.NewLast -= Symbol_NewLast;
                position.Symbol.NewQuote -= Symbol_NewQuote;
                position.Symbol.NewDayBar -= Symbol_NewDayBar;
                position.Updated -= Position_Updated;
                this.DataObject = null;
            }
            Core.Instance.OrderAdded -= Core_OrderEvent;
            Core.Instance.OrderRemoved -= Core_OrderEvent;
            base.Dispose();
        }

        /// <summary>
        /// Static, so it is shared by every row: changing it alters how the Quantity column is
        /// formatted for all positions on their next redraw.
        /// </summary>
        public static bool DisplayQuantityInLots { get; set; }

        /// <summary>
        /// Static column list shared by all rows. Each entry's position in this list is the
        /// columnIndex that GetCellValue switches on, so inserting, removing or reordering entries
        /// requires renumbering the cases to match. MenuIndex is independent of list position:
        /// Exchange is entry 22 but has 350, which places it between Description (300) and Type
        /// (400). Status sets no MenuIndex.
        /// </summary>
        private static readonly List<TableColumnDefinition> ColumnsDefinitionList = new()
        {
            new(loc.key("Account"), TableComparingType.Text, 70, true, false) { AllowGrouping = true, HeaderToolTip = loc.key("Отображается название счета, по которому открыта позиция. | Название счета редактируется из окна торгового терминала в разделе \"Счета\"."), MenuIndex = 100 },

            new(loc.key("Symbol"), TableComparingType.Text, 70, true, false) { AllowGrouping = true, HeaderToolTip = loc.key("Отображается символ, по которому открыта позиция."), MenuIndex = 200 },

            new(loc.key("Description"), TableComparingType.Text, 70, true, false) { Visible = false, AllowGrouping = true, HeaderToolTip = loc.key("Отображается полное описание открытого символа."), MenuIndex = 300 },

            new(loc.key("Type"), TableComparingType.Text, 70, true, false) { Visible = false, AllowGrouping = true, HeaderToolTip = loc.key("Отображается тип открытого символа."), MenuIndex = 400 },

            new(loc.key("Expiration"), TableComparingType.Date, 70, true, false) { Visible = false, AllowGrouping = true, HeaderToolTip = loc.key("Отображается дата экспирации открытого символа. Поле для отображения пустое, если у символа нет даты экспирации."), MenuIndex = 500 },

            new(loc.key("Strike"), TableComparingType.Number, 70, true, false) { Visible = false, HeaderToolTip = loc.key("Отображается цена страйка открытого символа."), MenuIndex = 600 },

            new(loc.key("Side"), TableComparingType.Text, 70, true, false) { AllowGrouping = true, HeaderToolTip = loc.key("Отображается направление позиции символа: рост (Long) или падение (Short)."), MenuIndex = 700 },

            new(loc.key("Quantity"), TableComparingType.Number, 70, true, false) { HeaderToolTip = loc.key("Отображается количество открытых лотов позиции."), MenuIndex = 800 },

            new(loc.key("Open"), TableComparingType.Number, 70, true, false) { HeaderToolTip = loc.key("Отображается цена, по которой открыт рыночный ордер на покупку/продажу (Market), зафиксированный в позиции."), MenuIndex = 900 },

            new(loc.key("Current"), TableComparingType.Number, 70, true, false) { HeaderToolTip = loc.key("Отображается цена текущей котировки заявки Bid, если позиция является рыночной, или цена, по которой закрылась позиция, если позиция является закрытой."), MenuIndex = 1000 },

            new(loc.key("Gross PnL"), TableComparingType.Number, 70, true, false) { HeaderToolTip = loc.key("Отображается чистая прибыль / убыток от рыночной позиции без учета расходов на ее ведение, если позиция является рыночной, или прибыль / убыток, полученные при закрытии позиции, если позиция является закрытой."), MenuIndex = 1100 },

            new(loc.key("Fee"), TableComparingType.Number, 70, true, false) { HeaderToolTip = loc.key("Отображаются затраты на комиссию брокера в связи с ведением рыночной позиции, если позиция является рыночной, или суммарные издержки на комиссию брокера по рыночной позиции и ее закрытию,если позиция является закрытой."), MenuIndex = 1200 },

            new(loc.key("Net PnL"), TableComparingType.Number, 70, true, false) { HeaderToolTip = loc.key("Отображается сумма значений полей Стоимость и Плавающая P / L."), MenuIndex = 1300 },

            new(loc.key("Gross Ticks"), TableComparingType.Number, 70, true, false) { Visible = false, HeaderToolTip = loc.key("Отображается размер плавающей прибыли / убытка в тиках."), MenuIndex = 1400 },

            new(loc.key("SL/TS"), TableComparingType.Number, 70, true, false) { HeaderToolTip = loc.key("Отображается уровень цены стоп-лосса, относящегося к позиции."), MenuIndex = 1500 },

            new(loc.key("TP"), TableComparingType.Number, 70, true, false) { HeaderToolTip = loc.key("Отображается уровень цены тейк-профита, относящегося к позиции."), MenuIndex = 1600 },

            new(loc.key("Swap"), TableComparingType.Text, 70, true, false) { Visible = false, HeaderToolTip = loc.key("Отображаются затраты на перенос позиции на следующий торговый день."), MenuIndex = 1700 },

            new(loc.key("Current Quote, qc"), TableComparingType.Number, 70, true, false) { Visible = false, HeaderToolTip = loc.key("Отображается рыночная стоимость позиции исходя из цены Bid, с учетом конверсии валюты счета в валюту комиссии."), MenuIndex = 1800 },

            new(loc.key("Open Quote, qc"), TableComparingType.Number, 70, true, false) { Visible = false, HeaderToolTip = loc.key("Отображается рыночная стоимость позиции исходя из цены открытия позиции, с учетом конверсии валюты счета в валюту комиссии."), MenuIndex = 1900 },

            new(loc.key("Open Time"), TableComparingType.Date, 70, true, false) { Visible = false, HeaderToolTip = loc.key("Отображается время открытия рыночной позиции."), MenuIndex = 2000 },

            new(loc.key("Position ID"), TableComparingType.Text, 70, true, false) { Visible = false, HeaderToolTip = loc.key("Отображается уникальный цифровой идентификатор позиции."), MenuIndex = 2100 },

            new(loc.key("Connection"), TableComparingType.Text, 70, true, false) { AllowGrouping = true, HeaderToolTip = loc.key("Отображается название подключения, на котором открыта позиция."), MenuIndex = 2200 },

            new(loc.key("Exchange"), TableComparingType.Text, 70, true, false) { AllowGrouping = true, Visible = false, HeaderToolTip = loc.key("Отображается название биржи, на которой открыт выбранный символ."), MenuIndex = 350 },

            new(loc.key("Liquidation Price"), TableComparingType.Number, 70, true, false) { AllowGrouping = false, Visible = false, HeaderToolTip = loc.key("Liquidation Price"), MenuIndex = 2300 },

            new(loc.key("Status"), TableComparingType.Text, 70, true, false) { AllowGrouping = true, HeaderToolTip = loc.key("Отображается статус позиции: закрыта (Closed) или не закрыта (Open) .") },

            new(loc.key("GROSS(%)"), TableComparingType.Number, 70, true, false) { HeaderToolTip = loc.key("Отображается чистая прибыль/ убыток от рыночной позиции без учета расходов на ее ведение в виде процента от стоимости позиции, если позиция является рыночной, или\r\nприбыль / убыток, полученные при закрытии позиции в виде процента о т стоимости позиции, если позиция является закрытой."), MenuIndex = 1110 },

            new(loc.key("NET(%)"), TableComparingType.Number, 70, true, false) { HeaderToolTip = loc.key("Отображается прибыль / убыток, полученные при закрытии позиции и с учетом расходов на ведение рыночной позиции в виде процента от стоимости позиции.\r\nПоле для отображения пустое, если у символа нет активной позиции.,\t\r\n"), MenuIndex = 1310 },

            new(loc.key("GROSS(ticks)"), TableComparingType.Number, 70, true, false) { Visible = false, HeaderToolTip = loc.key("Отображается чистая прибыль/ убыток от рыночной позиции без учета расходов на ее ведение в виде количества пунктов цены.\r\nПоле для отображения пустое, если у символа нет активной позиции."), MenuIndex = 1401 },
        };

        /// <summary>
        /// Returns the same static list for every instance.
        /// </summary>
        public override List<TableColumnDefinition> ColumnsDefinition => ColumnsDefinitionList;

        /// <summary>
        /// Returns the raw value together with the display text. DataObject must hold a Position;
        /// after Dispose the cast yields null and the member accesses below fail. When
        /// RequireFormattedValue is true, any case that leaves text null gets value.ToString() at
        /// the end. Cases that set text to an empty string keep the cell blank.
        /// </summary>
        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            Position position = (Position)this.DataObject;
            string text = null;
            object value = null;
            switch (columnIndex)
            {
                case 0: // "Account",
                {
                    value = position.Account;
                    // With the privacy option on, the displayed name goes through
                    // ProcessAccountName. The value holds the Account object either way.
                    if (Application.Instance.PrivacySettings.HideAccountName)
                    {
                        text = Application.Instance.PrivacySettings.ProcessAccountName(position.Account.GetCurrentName());
                    }
                    else
                    {
                        text = position.Account.GetCurrentName();
                    }
                    break;
                }
                // Symbol, Description and Type set only the value; their text comes from the
                // ToString fallback at the end.
                case 1: // "Symbol",
                {
                    value = position.Symbol.Name;
                    break;
                }
                case 2: //"Description",
                {
                    value = position.Symbol.Description;
                    break;
                }
                case 3: //"Type",
                {
                    value = position.Symbol.SymbolType;
                    break;
                }
                case 4: //"Expiration",
                {
                    DateTime expirationDate = position.Symbol.ExpirationDate;
                    // An unset (default) expiration shows blank text. The value is the date part
                    // of the stored expiration, taken without the time-zone conversion that is
                    // applied to the text.
                    if (expirationDate == default(DateTime))
                    {
                        text = string.Empty;
                    }
                    else
                    {
                        text = Core.Instance.TimeUtils.GetFormatedDate(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(position.Symbol.ExpirationDate));
                    }
                    value = position.Symbol.ExpirationDate.Date;
                    break;
                }
                case 5: // "Strike",
                {
                    // A zero strike is shown blank while the value still holds 0. Text is empty
                    // rather than null, so the fallback does not fill it in.
                    if (position.Symbol.StrikePrice == 0)
                    {
                        text = string.Empty;
                    }
                    value = position.Symbol.StrikePrice;
                    break;
                }
                case 6: // "Side"
                {
                    // For a closed position both text and value stay null, so the cell is empty
                    // and the fallback is skipped.
                    if (!(position is ClosedPosition))
                    {
                        text = (position.Side == Side.Buy) ? loc._("Long") : loc._("Short");
                        value = position.Side;
                    }
                    break;
                }
                case 7: // "Quantity"
                {
                    // Signed quantity: a Buy position of 3 gives +3 and a Sell position of 3 gives
                    // -3, for both the value and the text. Formatting follows the shared
                    // DisplayQuantityInLots setting.
                    double qty = position.Side == Side.Buy ? position.Quantity : -position.Quantity;
                    value = qty;
                    text = position.Symbol.FormatQuantity(qty, displayQuantityInLots: DisplayQuantityInLots);
                    break;
                }
                case 8: // "Open"
                {
                    value = position.OpenPrice;
                    text = position.Symbol.FormatPriceWithMaxPrecision(position.OpenPrice);
                    break;
                }
                case 9: // "Current"
                {
                    // Open positions show CurrentPrice; closed positions replace it with
                    // LastTradedPrice.
                    double lastTradedPrice = position.CurrentPrice;
                    if (position is ClosedPosition closedPosition)
                    {
                        lastTradedPrice = closedPosition.LastTradedPrice;
                    }
                    value = lastTradedPrice;
                    text = position.Symbol.FormatPrice(lastTradedPrice);
                    break;
                }
                case 10: // "Gross PnL"
                {
                    // A missing PnL object yields blank text and the column's default from
                    // GetDefaultValueForColumn. Fee, Net PnL, Swap and the other optional cells
                    // repeat this pattern.
                    if (position.GrossPnL == null)
                    {
                        text = string.Empty;
                        value = GetDefaultValueForColumn(columnIndex);
                    }
                    else
                    {
                        text = position.GrossPnL.FormatValue();
                        value = position.GrossPnL.Value;
                    }
                    break;
                }
                case 11: // "Fee"
                {
                    if (position.Fee == null)
                    {
                        text = string.Empty;
                        value = GetDefaultValueForColumn(columnIndex);
                    }
                    else
                    {
                        text = position.Fee.Format();
                        value = position.Fee.Value;
                    }
                    break;
                }
                case 12: // "Net PnL"
                {
                    if (position.NetPnL == null)
                    {
                        text = string.Empty;
                        value = GetDefaultValueForColumn(columnIndex);
                    }
                    else
                    {
                        text = position.NetPnL.FormatValue();
                        value = position.NetPnL.Value;
                    }
                    break;
                }
                case 13: // "Gross Ticks"
                {
                    if (position.GrossPnL == null)
                    {
                        text = string.Empty;
                        value = GetDefaultValueForColumn(columnIndex); 
                    }
                    else
                    {
                        // The ticks are taken as they are, not multiplied by quantity; compare
                        // GROSS(ticks) below. A null GrossPnL still blanks the cell, even though
                        // the ticks come from a separate property.
                        double ticks = position.GrossPnLTicks;
                        value = ticks;
                        text = position.Symbol.FormatOffset(ticks); 
                    }
                    break;
                }
                case 14: // "SL/TS"
                {
                    // The stop-loss cell uses the order's TriggerPrice, while the take-profit cell
                    // below uses Price.
                    if (position.StopLoss is Order sl)
                    {
                        value = sl.TriggerPrice;
                        text = position.Symbol.FormatPrice(sl.TriggerPrice); 
                    }
                    else
                    {
                        text = string.Empty;
                        value = GetDefaultValueForColumn(columnIndex);
                    }
                    break;
                }
                case 15: // "TP"
                {
                    if (position.TakeProfit is Order tp)
                    {
                        value = tp.Price;
                        text = position.Symbol.FormatPrice(tp.Price);
                    }
                    else
                    {
                        text = string.Empty;
                        value = GetDefaultValueForColumn(columnIndex);
                    }
                    break;
                }
                case 16: // "Swap"
                {
                    if (position.Swaps == null)
                    {
                        text = string.Empty;
                        value = GetDefaultValueForColumn(columnIndex);
                    }
                    else
                    {
                        text = position.Swaps.Format();
                        value = position.Swaps.Value;
                    }
                    break;
                }
                case 17: // "Current Quote, qc"
                {
                    // The result is made non-negative with Math.Abs, so long and short positions
                    // both show a positive amount. A NaN result skips Math.Abs and is still passed
                    // to the formatter.
                    double profit = position.Symbol.CalculateValue(position.Side, position.CurrentPrice, position.Quantity);
                    if (!double.IsNaN(profit))
                    {
                        profit = Math.Abs(profit);
                    }
                    text = position.Symbol.QuotingCurrency.FormatPriceWithCurrency(profit, true);
                    value = profit;
                    break;
                }
                case 18: // "Open Quote, qc"
                {
                    // Same as the current-quote cell, but priced at OpenPrice.
                    double profit = position.Symbol.CalculateValue(position.Side, position.OpenPrice, position.Quantity);
                    if (!double.IsNaN(profit))
                    {
                        profit = Math.Abs(profit);
                    }
                    text = position.Symbol.QuotingCurrency.FormatPriceWithCurrency(profit, true);
                    value = profit;
                    break;
                }
                case 19: // "Open Time"
                {
                    // An unset open time shows blank. Otherwise the UTC time is converted to the
                    // selected time zone, and the converted time is also stored as the value.
                    if (position.OpenTime == default(DateTime))
                    {
                        text = string.Empty;
                        value = GetDefaultValueForColumn(columnIndex);
                    }
                    else
                    {
                        DateTime openTime = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(position.OpenTime);
                        value = openTime;
                        text = Core.Instance.TimeUtils.GetFormatedDateTime(openTime);
                    }
                    break;
                }
                case 20: //"Position ID"
                {
                    value = position.Id;
                    break;
                }
                case 21: //"Connection"
                {
                    // Looks up the connection by id in Core.Instance.Connections. The value is the
                    // name, and the text comes from the fallback.
                    value = Core.Instance.Connections[position.ConnectionId].Name;
                    break;
                }
                case 22: //"Exchange"
                {
                    // If the symbol or its exchange is null, the result is an empty string.
                    value = position.Symbol?.Exchange?.ExchangeName??string.Empty;
                    break;
                }
                case 23: // "Liquidation Price"
                {
                    // A NaN liquidation price leaves both value and text null, so the cell is
                    // empty.
                    if (!double.IsNaN(position.LiquidationPrice))
                    {
                        value = position.LiquidationPrice;
                        text = position.Symbol.FormatPriceWithMaxPrecision(position.LiquidationPrice);
                    }
                    break;
                }
                case 24: // "Status"
                {
                    // The value is the localized status string; the text comes from the fallback.
                    value = position is ClosedPosition ? loc._("Closed") : loc._("Opened");
                    break;
                }
                case 25: // "GROSS(%)"
                {
                    // Blank when there is no PnL object or its percentage is NaN.
                    if (position.GrossPnL == null || double.IsNaN(position.GrossPnL.ValuePercent))
                    {
                        text = string.Empty;
                        value = GetDefaultValueForColumn(columnIndex);
                    }
                    else
                    {
                        text = position.GrossPnL.FormatPercent();
                        value = position.GrossPnL.ValuePercent;
                    }
                    break;
                }
                case 26: // "NET(%)"
                {
                    if (position.NetPnL == null || double.IsNaN(position.NetPnL.ValuePercent))
                    {
                        text = string.Empty;
                        value = GetDefaultValueForColumn(columnIndex);
                    }
                    else
                    {
                        text = position.NetPnL.FormatPercent();
                        value = position.NetPnL.ValuePercent;
                    }
                    break;
                }
                case 27: // "GROSS(ticks)"
                {
                    if (position.GrossPnL == null)
                    {
                        text = string.Empty;
                        value = GetDefaultValueForColumn(columnIndex);
                    }
                    else
                    {
                        // Scales the ticks by quantity: 4 ticks on a quantity of 2 gives 8.
                        // Quantity is unsigned here, unlike in the Quantity column.
                        double ticks = position.GrossPnLTicks * position.Quantity;
                        value = ticks;
                        text = position.Symbol.FormatOffset(ticks);
                    }
                    break;
                }
            }

            // Applies only when formatting is requested, no case set the text, and the value is
            // non-null. An explicit empty string is kept as it is.
            if (RequireFormattedValue && text == null && value != null)
            {
                text = value.ToString();
            }

            return (value, text);
        }
    }
}
