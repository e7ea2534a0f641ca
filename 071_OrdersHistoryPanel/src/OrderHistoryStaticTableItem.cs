/*
 * Presents one historical order as a table row. A static list of 25 column definitions describes
 * the columns, and GetCellValue turns a column index from 0 to 24 into a pair of sort value and
 * display text, read from the wrapped OrderHistory. The row's data object is set once in the
 * constructor and cast back to OrderHistory on every read, so GetCellValue and the CurrentSymbol
 * and CurrentAccount properties all depend on it. Quantity cells read the static
 * DisplayQuantityInLots switch, which every row shares, and date cells are converted from UTC to
 * the selected time zone before formatting.
 */
using System;
using System.Collections.Generic;
using Text;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OrdersHistoryPanel
{
    /// <summary>
    /// A row item whose DataObject must be an OrderHistory for GetCellValue to work, since that
    /// method casts it and reads its members without a null check.
    /// </summary>
    class OrderHistoryStaticTableItem : TableItem
    {
        #region Static

        /// <summary>
        /// Static, so flipping it changes quantity formatting in cases 8, 23 and 24 for every row
        /// at once, the next time their cells are read.
        /// </summary>
        public static bool DisplayQuantityInLots { get; set; } = false;

        /// <summary>
        /// One list shared by all rows through ColumnsDefinition. Its 25 entries match cases 0 to
        /// 24 in GetCellValue by position, and each entry's comparing type agrees with that case's
        /// sort value: Time for 4 and 13, Numeric for 5, 8 to 10 and 21 to 24. MenuIndex values do
        /// not follow list order; for example, entry 19 carries 350.
        /// </summary>
        private static List<TableColumnDefinition> columnsDefinition = new List<TableColumnDefinition>
        {
            new TableColumnDefinition(loc.key(StringTable.쓢()), TableComparingType.String, 70, true, false){AllowGrouping = true, HeaderToolTip = loc.key(StringTable.쓀()), MenuIndex = 100},
            new TableColumnDefinition(loc.key(StringTable.쓴()), TableComparingType.String, 70, true, false){AllowGrouping = true, HeaderToolTip = loc.key(StringTable.쒇()), MenuIndex = 200},
            new TableColumnDefinition(loc.key(StringTable.쑻()), TableComparingType.String, 70, true, false){Visible = false, AllowGrouping = true, HeaderToolTip = loc.key(StringTable.쒁()), MenuIndex = 300},
            new TableColumnDefinition(loc.key(StringTable.쓺()), TableComparingType.String, 70, true, false){Visible = false, AllowGrouping = true, HeaderToolTip = loc.key(StringTable.쓠()), MenuIndex = 400},
            new TableColumnDefinition(loc.key(StringTable.쒤()), TableComparingType.Time, 70, true, false){Visible = false, AllowGrouping = true, HeaderToolTip = loc.key(StringTable.쓖()), MenuIndex = 500},
            new TableColumnDefinition(loc.key(StringTable.쓯()), TableComparingType.Numeric, 70, true, false){Visible = false, HeaderToolTip = loc.key(StringTable.쒉()), MenuIndex = 600},
            new TableColumnDefinition(loc.key(StringTable.쒊()), TableComparingType.String, 70, true, false){AllowGrouping = true, HeaderToolTip = loc.key(StringTable.쓏()), MenuIndex = 700},
            new TableColumnDefinition(loc.key(StringTable.쒹()), TableComparingType.String, 70, true, false){AllowGrouping = true, HeaderToolTip = loc.key(StringTable.쒜()), MenuIndex = 800},
            new TableColumnDefinition(loc.key(StringTable.쒌()), TableComparingType.Numeric, 70, true, false){HeaderToolTip = loc.key(StringTable.쒿()), MenuIndex = 900},
            new TableColumnDefinition(loc.key(StringTable.쓮()), TableComparingType.Numeric, 70, true, false){HeaderToolTip = loc.key(StringTable.쑾()), MenuIndex = 1000},
            new TableColumnDefinition(loc.key(StringTable.쓎()), TableComparingType.Numeric, 70, true, false){HeaderToolTip = loc.key(StringTable.쓤()), MenuIndex = 1100},
            new TableColumnDefinition(loc.key(StringTable.쒮()), TableComparingType.String, 70, true, false){AllowGrouping = true, HeaderToolTip = loc.key(StringTable.쒏()), MenuIndex = 1200},
            new TableColumnDefinition(loc.key(StringTable.쒥()), TableComparingType.String, 70, true, false){AllowGrouping = true, HeaderToolTip = loc.key(StringTable.쒀()), MenuIndex = 1300},
            new TableColumnDefinition(loc.key(StringTable.쒍()), TableComparingType.Time, 70, true, false){Visible = false, HeaderToolTip = loc.key(StringTable.쑽()), MenuIndex = 1400},
            new TableColumnDefinition(loc.key(StringTable.쓈()), TableComparingType.String, 70, true, false){Visible = false, HeaderToolTip = loc.key(StringTable.쓛()), MenuIndex = 1500},
            new TableColumnDefinition(loc.key(StringTable.쓸()), TableComparingType.String, 70, true, false){Visible = false, AllowGrouping = true, HeaderToolTip = loc.key(StringTable.쒄()), MenuIndex = 1600},
            new TableColumnDefinition(loc.key(StringTable.쒓()), TableComparingType.String, 70, true, false){AllowGrouping = true, HeaderToolTip = loc.key(StringTable.쒦()), MenuIndex = 1700},
            new TableColumnDefinition(loc.key(StringTable.쓧()), TableComparingType.String, 70, true, false){Visible = false, AllowGrouping = true, HeaderToolTip = loc.key(StringTable.쓗()), MenuIndex = 1800},
            new TableColumnDefinition(loc.key(StringTable.쒷()), TableComparingType.String, 70, true, false){AllowGrouping = false, HeaderToolTip = loc.key(StringTable.쒷()), MenuIndex = 1900},
            new TableColumnDefinition(loc.key(StringTable.쓝()), TableComparingType.String, 70, true, false){Visible = false, AllowGrouping = true, HeaderToolTip = loc.key(StringTable.쒙()), MenuIndex = 350},
            new TableColumnDefinition(loc.key(StringTable.쓍()), TableComparingType.String, 70, true, false){AllowGrouping = false, HeaderToolTip = loc.key(StringTable.쓞()), MenuIndex = 2500},
            new TableColumnDefinition(loc.key(StringTable.쓐()), TableComparingType.Numeric, 70, true, false){HeaderToolTip = loc.key(StringTable.쓐()), MenuIndex = 2600},
            new TableColumnDefinition(loc.key(StringTable.쓄()), TableComparingType.Numeric, 70, true, false){Visible = false, HeaderToolTip = loc.key(StringTable.쒲()), MenuIndex = 950},
            new TableColumnDefinition(loc.key(StringTable.쒟()), TableComparingType.Numeric, 70, true, false){Visible = false, HeaderToolTip = loc.key(StringTable.쒫()), MenuIndex = 910},
            new TableColumnDefinition(loc.key(StringTable.쓳()), TableComparingType.Numeric, 70, true, false){Visible = false, HeaderToolTip = loc.key(StringTable.쒑()), MenuIndex = 920},
        };

        #endregion
        /// <summary>
        /// Leaves DataObject unset, so GetCellValue cannot be used until a data object is assigned.
        /// </summary>
        public OrderHistoryStaticTableItem() { }

        public OrderHistoryStaticTableItem(OrderHistory deal) => DataObject = deal;

        /// <summary>
        /// Returns the same static list to every caller, so any change made to it shows in every
        /// row.
        /// </summary>
        public override List<TableColumnDefinition> ColumnsDefinition => columnsDefinition;

        /// <summary>
        /// Every case sets a sort value, a display text, or both. When RequireFormattedValue is
        /// true, a missing text is filled from the sort value's ToString at the end. An index
        /// outside 0 to 24 matches no case and returns (null, null).
        /// </summary>
        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            var order = ((OrderHistory)DataObject);
            object sortValue = null;
            string outputValue = null;
            switch (columnIndex)
            {
                // Sorts on the Account object itself. When privacy settings hide account names,
                // only the displayed text goes through ProcessAccountName.
                case 0:
                    sortValue = order.Account;
                    if (Application.Instance.PrivacySettings.HideAccountName)
                        outputValue = Application.Instance.PrivacySettings.ProcessAccountName(order.Account.GetCurrentName());
                    else
                        outputValue = order.Account.GetCurrentName();
                    break;
                case 1:
                    sortValue = order.Symbol.Name;
                    break;
                case 2:
                    sortValue = order.Symbol.Description;
                    break;
                case 3:
                    sortValue = order.Symbol.SymbolType;
                    break;
                case 4:
                    // A default DateTime means no expiration date. It shows as empty text, and its
                    // sort value stays null, so the fallback at the end cannot fill it in.
                    if (order.Symbol.ExpirationDate == default(DateTime))
                        outputValue = string.Empty;
                    else
                        outputValue = Core.Instance.TimeUtils.GetFormatedDateTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(order.Symbol.ExpirationDate));
                    if (order.Symbol.ExpirationDate != default(DateTime))
                        sortValue = order.Symbol.ExpirationDate;
                    break;
                case 5:
                    // Only a zero strike on a symbol that is not CryptoSpot is blanked. On a
                    // CryptoSpot symbol the text stays null and falls back to the strike's
                    // ToString, so a zero strike shows as "0".
                    if (order.Symbol.SymbolType != SymbolType.CryptoSpot && order.Symbol.StrikePrice == 0.0)
                        outputValue = string.Empty;
                    sortValue = order.Symbol.StrikePrice;
                    break;
                case 6:
                    sortValue = order.Side;
                    break;
                case 7:
                    // Sorts on the type id but displays the text from OrderType.Format.
                    sortValue = order.OrderTypeId;
                    outputValue = TradingPlatform.BusinessLayer.OrderType.Format(order);
                    break;
                case 8:
                    // Signs the quantity by side, so a Sell of 5 sorts and displays as -5 and a
                    // Buy of 5 as 5. This lets ascending order put sells before buys.
                    var quantity = order.Side == Side.Buy ? order.TotalQuantity : -order.TotalQuantity;
                    sortValue = quantity;

                    // A zero quantity shows as empty text, but its sort value is still 0.0.
                    if (quantity == 0.0)
                        outputValue = string.Empty;
                    else
                        outputValue = order.Symbol.FormatQuantity(quantity, DisplayQuantityInLots, false);
                    break;
                case 9:
                    // NaN or a default price shows as empty text, while the raw value remains the
                    // sort key, so blank cells still sort on NaN or 0.
                    if (order.Price.IsNanOrDefault())
                        outputValue = string.Empty;
                    else
                        outputValue = order.Symbol.FormatPrice(order.Price);
                    sortValue = order.Price;
                    break;
                case 10:
                    if (order.TriggerPrice.IsNanOrDefault())
                        outputValue = string.Empty;
                    else
                        outputValue = order.Symbol.FormatPrice(order.TriggerPrice);

                    sortValue = order.TriggerPrice;
                    break;
                case 11:
                    // Formats the time in force together with the order's expiration time, but
                    // sorts on the time-in-force value alone.
                    outputValue = order.TimeInForce.Format(order.ExpirationTime);
                    sortValue = order.TimeInForce;
                    break;
                case 12:
                    sortValue = order.Status;
                    // Displays the status description text, while sorting uses the status value.
                    outputValue = order.Status.GetDescription();
                    break;
                case 13:
                    // Same empty-date rule as case 4, applied to the last update time.
                    if (order.LastUpdateTime == default(DateTime))
                        outputValue = string.Empty;
                    else
                        outputValue = Core.Instance.TimeUtils.GetFormatedDateTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(order.LastUpdateTime));
                    if (order.LastUpdateTime != default(DateTime))
                        sortValue = order.LastUpdateTime;
                    break;
                case 14:
                    sortValue = order.Id;
                    break;
                case 15:
                    sortValue = order.GroupId;
                    break;
                case 16:
                    // Looks up the connection by the order's ConnectionId and shows its Name.
                    sortValue = Core.Instance.Connections[order.ConnectionId].Name;
                    break;
                case 17:
                    sortValue = order.OriginalStatus;
                    break;
                case 18:
                    // A null AdditionalInfo gives a null sort value, and with no text set the cell
                    // stays null.
                    sortValue = order.AdditionalInfo?.ToString();
                    break;
                case 19:
                    // Falls back to an empty string when the symbol or its exchange is missing, so
                    // the cell never ends up null.
                    sortValue = order.Symbol?.Exchange?.ExchangeName ?? string.Empty;
                    break;
                case 20:
                    sortValue = order.Comment;
                    break;
                case 21:
                    sortValue = order.AverageFillPrice;
                    // Shows the price at maximum precision. With no symbol the text is empty, but
                    // the sort key is still AverageFillPrice.
                    outputValue = order.Symbol?.FormatPriceWithMaxPrecision(order.AverageFillPrice) ?? string.Empty;
                    break;
                case 22:
                    if (order.Symbol != null)
                    {
                        // Computes the order value from side, execution price and total quantity,
                        // all handled by the symbol.
                        var value = order.Symbol.CalculateValue(order.Side, order.GetExecutionPrice(), order.TotalQuantity);
                        // If the symbol has no quoting currency, the text falls back to the same
                        // StringTable entry used below, while sorting still uses the computed
                        // value.
                        outputValue = order.Symbol.QuotingCurrency?.FormatPriceWithCurrency(value, true) ?? StringTable.쒵();
                        sortValue = value;
                    }
                    else
                    {
                        outputValue = StringTable.쒵();
                        // NaN keeps the sort value numeric when no value can be computed.
                        sortValue = Double.NaN;
                    }
                    break;
                case 23:
                    // Same side signing as case 8, applied to the filled quantity. Unlike case 8,
                    // a zero still goes through FormatQuantity instead of being blanked.
                    quantity = order.Side == Side.Buy ? order.FilledQuantity : -order.FilledQuantity;
                    sortValue = quantity;
                    outputValue = order.Symbol.FormatQuantity(quantity, DisplayQuantityInLots, false);
                    break;
                case 24:
                    // Remaining quantity, signed by side like case 23 and formatted without a zero
                    // check.
                    quantity = order.Side == Side.Buy ? order.RemainingQuantity : -order.RemainingQuantity;

                    sortValue = quantity;
                    outputValue = order.Symbol.FormatQuantity(quantity, DisplayQuantityInLots, false);
                    break; 
            }
            // Applies only when a formatted value is requested. Cases that already set text,
            // including empty text, keep it, and when no text is requested, cases that set only a
            // sort value return null text.
            if (RequireFormattedValue && outputValue == null && sortValue != null)
                outputValue = sortValue.ToString();

            return (sortValue, outputValue);
        }
        public override Symbol CurrentSymbol
        {
            get
            {
                // The null-conditional gives null when there is no data object.
                return ((OrderHistory)DataObject)?.Symbol;
            }
            // The setter discards assignments, so the symbol always comes from the wrapped order.
            set
            {
            }
        }

        public override Account CurrentAccount
        {
            get
            {
                // Returns the order's account, or null when DataObject is null.
                return ((OrderHistory)DataObject)?.Account;
            }
            // Assignments are ignored here as well, so the account follows the wrapped order.
            set
            {
            }
        }
    }
}
