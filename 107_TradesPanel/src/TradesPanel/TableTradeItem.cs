/*
 * Shows trades as rows of a table, one TableTradeItem per Trade held in DataObject.
 * ColumnsDefinition builds the column headers, tooltips, sort kinds, default visibility and menu
 * order. GetCellValue switches on a column index and returns a pair: a raw value for sorting and
 * grouping, and a display string. Cases that compute no string of their own fall back to the raw
 * value's ToString when a formatted value is requested. One static flag, DisplayQuantityInLots, is
 * shared by every row and changes how the quantity case is formatted.
 */
using System;
using System.Collections.Generic;
using TradesPanel.SourceCode.Constants;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace TradesPanel
{
    /// <summary>
    /// Each row wraps one trade; GetCellValue and CurrentSymbol read it back by casting DataObject
    /// to Trade.
    /// </summary>
    class TableTradeItem : TableItem
    {
        /// <summary>
        /// The display quantity in lots
        /// </summary>
        private static bool displayQuantityInLots;

        /// <summary>
        /// Gets or sets a value indicating whether [display quantity in lots].
        /// </summary>
        /// <value><c>true</c> if [display quantity in lots]; otherwise, <c>false</c>.</value>
        public static bool DisplayQuantityInLots
        {
            get => displayQuantityInLots;
            // Because the backing field is static, setting this once changes quantity formatting
            // for every row, not only the one it is set through.
            set => displayQuantityInLots = value;
        }

        /// <summary>
        /// Leaves DataObject unset, so a row built this way has no trade until DataObject is
        /// assigned; CurrentSymbol then yields null through its null-conditional access.
        /// </summary>
        public TableTradeItem() { }

        public TableTradeItem(Trade _dataObject)
        {
            DataObject = _dataObject;
        }

        /// <summary>
        /// Every read of this property builds a new list of 23 definitions, so changes to a
        /// returned definition do not carry over to the next read.
        /// </summary>
        public override List<TableColumnDefinition> ColumnsDefinition
        {
            get
            {
                // MenuIndex values do not follow list order: the last three definitions use 450,
                // 1450 and 1455, which fall between the values 400/500 and 1400/1500 used earlier
                // in the list.
                return new List<TableColumnDefinition>()
                {
                    new TableColumnDefinition(loc.key(Keys.ConnectionName), TableComparingType.String, 70, true)
                    {
                        AllowGrouping = true,
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.ConnectionNameToolTip),
                        MenuIndex = 100
                    },
                    new TableColumnDefinition(loc.key(Keys.AccounorviFenionId), TableComparingType.Ordinal, 70, true)
                    {
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.AccounorviFenionIdToolTip),
                        MenuIndex = 200
                    },
                    new TableColumnDefinition(loc.key(Keys.Account), TableComparingType.String, 70, true)
                    {
                        AllowGrouping = true,
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.AccountToolTip),
                        MenuIndex = 300
                    },
                    new TableColumnDefinition(loc.key(Keys.Time), TableComparingType.String, 70, true)
                    {
                        Visible = false,
                        AllowGrouping = true,
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.TimeToolTip),
                        MenuIndex = 400
                    },
                    new TableColumnDefinition(loc.key(SourceCode.Constants.Keys.SymbolName), TableComparingType.String, 70, true)
                    {
                        Visible = false,
                        AllowGrouping = true,
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.SymbolNameToolTip),
                        MenuIndex = 500
                    },
                    new TableColumnDefinition(loc.key(Keys.Description), TableComparingType.Ordinal, 70, true)
                    {
                        Visible = false,
                        AllowGrouping = true,
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.DescriptionToolTip),
                        MenuIndex = 600
                    },
                    new TableColumnDefinition(loc.key(Keys.Security), TableComparingType.Numeric, 70, true)
                    {
                        Visible = false,
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.SecurityToolTip),
                        MenuIndex = 700
                    },
                    new TableColumnDefinition(loc.key(Keys.Expiry), TableComparingType.String, 70, true)
                    {
                        AllowGrouping = true,
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.ExpiryToolTip),
                        MenuIndex = 800
                    },
                    new TableColumnDefinition(loc.key(Keys.Strike), TableComparingType.String, 70, true)
                    {
                        AllowGrouping = true,
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.StrikeToolTip),
                        MenuIndex = 900
                    },
                    new TableColumnDefinition(loc.key(Keys.Side), TableComparingType.Numeric, 70, true)
                    {
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.SideToolTip),
                        MenuIndex = 1000
                    },
                    new TableColumnDefinition(loc.key(Keys.OrderType), TableComparingType.Numeric, 70, true)
                    {
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.OrderTypeToolTip),
                        MenuIndex = 1100
                    },
                    new TableColumnDefinition(loc.key(Keys.Quantity), TableComparingType.Numeric, 70, true)
                    {
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.QuantityToolTip),
                        MenuIndex = 1200
                    },
                    new TableColumnDefinition(loc.key(Keys.Price), TableComparingType.Numeric, 70, true)
                    {
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.PriceToolTip),
                        MenuIndex = 1300
                    },
                    new TableColumnDefinition(loc.key(Keys.GrossPnl), TableComparingType.Numeric, 70, true)
                    {
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.GrossPnlToolTip),
                        MenuIndex = 1400
                    },
                    new TableColumnDefinition(loc.key(Keys.Fee), TableComparingType.Numeric, 70, true)
                    {
                        Visible = false,
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.FeeToolTip),
                        MenuIndex = 1500
                    },
                    new TableColumnDefinition(loc.key(Keys.NetPnl), TableComparingType.String, 70, true)
                    {
                        Visible = false,
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.NetPnlToolTip),
                        MenuIndex = 1600
                    },
                    new TableColumnDefinition(loc.key(Keys.Value), TableComparingType.String, 70, true)
                    {
                        Visible = false,
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.ValueToolTip),
                        MenuIndex = 1700
                    },
                    new TableColumnDefinition(loc.key(Keys.Id), TableComparingType.String, 70, true)
                    {
                        Visible = false,
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.IdToolTip),
                        MenuIndex = 1800
                    },
                    new TableColumnDefinition(loc.key(Keys.OrderId), TableComparingType.String, 70, true)
                    {
                        AllowGrouping = true,
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.OrderIdToolTip),
                        MenuIndex = 1900
                    },
                    new TableColumnDefinition(loc.key(Keys.OrderNumber), TableComparingType.String, 70, true)
                    {
                        Visible = false,
                        AllowGrouping = false,
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.OrderNumberToolTip),
                        MenuIndex = 2000
                    },
                    new TableColumnDefinition(loc.key(Keys.PositionId), TableComparingType.String, 70, true)
                    {
                        AllowGrouping = true,
                        Visible = false,
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.PositionIdToolTip),
                        MenuIndex = 450
                    },
                    new TableColumnDefinition(loc.key(Keys.ExecutionTime), TableComparingType.Numeric, 70, true)
                    {
                        Visible = false,
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.ExecutionTimeToolTip),
                        MenuIndex = 1450
                    },
                    new TableColumnDefinition(loc.key(Keys.UsageModeText), TableComparingType.Numeric, 70, true)
                    {
                        Visible = false,
                        HeaderToolTip = loc.key(Keys.AdditionalTradesPanelHeaderToolTips.UsageModeTextToolTip),
                        MenuIndex = 1455
                    }
                };
            }
        }

        /// <summary>
        /// With RequireFormattedValue false, cases that set only a raw value return a null string;
        /// an index outside 0 to 22 returns (null, null).
        /// </summary>
        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            // Assumes DataObject holds a Trade; everything below reads from this one cast.
            var trade = (Trade)DataObject;
            string stringValue = null;
            object rawValue = null;

            switch (columnIndex)
            {
                case 0:
                    {
                        // The raw value is the Account object, not its name. The display string is
                        // the current name, passed through ProcessAccountName first when the
                        // privacy setting hides account names.
                        rawValue = trade.Account;
                        if (Application.Instance.PrivacySettings.HideAccountName)
                            stringValue = Application.Instance.PrivacySettings.ProcessAccountName(trade.Account.GetCurrentName());
                        else
                            stringValue = trade.Account.GetCurrentName();
                    }
                    break;
                case 1:
                    {
                        // An unset trade time (default DateTime) shows as an empty string, but the
                        // raw value stays default(DateTime) for sorting. Otherwise the time is
                        // converted from UTC to the selected zone before formatting.
                        stringValue = trade.DateTime == default(DateTime) ? string.Empty : Core.Instance.TimeUtils.GetFormatedDateTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(trade.DateTime));
                        rawValue = trade.DateTime;
                    }
                    break;
                case 2:
                    {
                        // Cases 2, 3, 4, 7 and 15 to 19 set only a raw value, so their text comes
                        // from the ToString fallback after the switch.
                        rawValue = trade.Symbol.Name;
                    }
                    break;
                case 3:
                    {
                        rawValue = trade.Symbol.Description;
                    }
                    break;
                case 4:
                    {
                        rawValue = trade.Symbol.SymbolType;
                    }
                    break;
                case 5:
                    {
                        stringValue = trade.Symbol.ExpirationDate == default(DateTime) ? string.Empty : Core.Instance.TimeUtils.GetFormatedDateTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(trade.Symbol.ExpirationDate));
                        // Sorting uses only the date part of the expiration, while the displayed
                        // text is the full converted date and time.
                        rawValue = trade.Symbol.ExpirationDate.Date;
                    }
                    break;
                case 6:
                    {
                        // A zero strike shows as empty; a non-zero strike leaves the string null,
                        // so it is shown through the ToString fallback. The raw value is kept in
                        // both cases.
                        if (trade.Symbol.StrikePrice == 0)
                            stringValue = String.Empty;
                        rawValue = trade.Symbol.StrikePrice;
                    }
                    break;
                case 7:
                    {
                        rawValue = trade.Side;
                    }
                    break;
                case 8:
                    {
                        rawValue = trade.OrderTypeId;
                        // An empty or null order type id shows as empty text; otherwise the order
                        // type is formatted with the trade's connection and position ids.
                        stringValue = string.IsNullOrEmpty(trade.OrderTypeId) ? string.Empty : OrderType.Format(trade.OrderTypeId, trade.ConnectionId, trade.PositionId);
                    }
                    break;
                case 9:
                    {
                        // Quantity is signed by side: a Buy of 5 gives 5, any other side gives -5.
                        // The signed value is both sorted on and formatted, in lots or not
                        // according to the shared static flag.
                        var quantity = trade.Side == Side.Buy ? trade.Quantity : -trade.Quantity;
                        rawValue = quantity;
                        stringValue = trade.Symbol.FormatQuantity(quantity, DisplayQuantityInLots, false);
                    }
                    break;
                case 10:
                    {
                        rawValue = trade.Price;
                        stringValue = trade.Symbol.FormatPrice(trade.Price);
                    }
                    break;
                case 11:
                    {
                        // A missing or NaN gross P&L shows as empty text, and its raw value comes
                        // from GetDefaultValueForColumn. Fee and net P&L below follow the same
                        // pattern.
                        if (trade.GrossPnl == null || double.IsNaN(trade.GrossPnl.Value))
                        {
                            stringValue = string.Empty;
                            rawValue = GetDefaultValueForColumn(columnIndex);
                        }
                        else
                        {
                            stringValue = trade.GrossPnl.Format();
                            rawValue = trade.GrossPnl.Value;
                        }
                    }
                    break;
                case 12:
                    {
                        if (trade.Fee == null || double.IsNaN(trade.Fee.Value))
                        {
                            stringValue = string.Empty;
                            rawValue = GetDefaultValueForColumn(columnIndex);
                        }
                        else
                        {
                            stringValue = trade.Fee.Format();
                            rawValue = trade.Fee.Value;
                        }
                    }
                    break;
                case 13:
                    {
                        if (trade.NetPnl == null || double.IsNaN(trade.NetPnl.Value))
                        {
                            stringValue = string.Empty;
                            rawValue = GetDefaultValueForColumn(columnIndex);
                        }
                        else
                        {
                            stringValue = trade.NetPnl.Format();
                            rawValue = trade.NetPnl.Value;
                        }
                    }
                    break;
                case 14:
                    {
                        // The value is calculated by the symbol from side, price and quantity.
                        // When the symbol has no quoting currency, it is formatted with maximum
                        // price precision instead of with a currency.
                        var value = trade.Symbol.CalculateValue(trade.Side, trade.Price, trade.Quantity);
                        stringValue = trade.Symbol.QuotingCurrency?.FormatPriceWithCurrency(value, true) ?? value.FormatPriceWithMaxPrecision();
                        rawValue = value;
                    }
                    break;
                case 15:
                    {
                        rawValue = trade.Id;
                    }
                    break;
                case 16:
                    {
                        rawValue = trade.OrderId;
                    }
                    break;
                case 17:
                    {
                        rawValue = trade.PositionId;
                    }
                    break;
                case 18:
                    {
                        // Looks the connection up by the trade's ConnectionId and shows its name.
                        rawValue = Core.Instance.Connections[trade.ConnectionId].Name;
                    }
                    break;
                case 19:
                    {
                        rawValue = trade.Comment;
                    }
                    break;
                case 20:
                    {
                        // A missing symbol or exchange yields an empty string rather than null.
                        rawValue = trade.Symbol?.Exchange?.ExchangeName ?? string.Empty;
                    }
                    break;
                case 21:
                    {
                        // Requires a gross P&L, a symbol and a non-NaN lot size. When any of them
                        // is missing, the cell is empty and takes the column default.
                        if (trade.GrossPnl == null || trade.Symbol == null || double.IsNaN(trade.Symbol.LotSize))
                        {
                            stringValue = string.Empty;
                            rawValue = GetDefaultValueForColumn(columnIndex);
                        }
                        else
                        {
                            // Gross P&L is turned into ticks per unit of quantity. For example, a
                            // gross P&L of 50 with a tick cost of 12.5 at the trade price and a
                            // quantity of 2 gives 50 / 12.5 / 2 = 2 ticks. A NaN price gives NaN.
                            var offset = !double.IsNaN(trade.Price) ? trade.GrossPnl.Value / trade.Symbol.GetTickCost(trade.Price) / trade.Quantity : double.NaN;
                            rawValue = offset;
                            stringValue = trade.Symbol.FormatOffset(offset, SourceCode.Constants.Other.TicksSymbol);
                        }
                    }
                    break;
                case 22:
                    {
                        if (trade.GrossPnl == null || trade.Symbol == null || double.IsNaN(trade.Symbol.LotSize))
                        {
                            stringValue = string.Empty;
                            rawValue = GetDefaultValueForColumn(columnIndex);
                        }
                        else
                        {
                            // Same as the previous case without the division by quantity, so the
                            // example above gives 50 / 12.5 = 4 ticks for the whole trade.
                            var offset = !double.IsNaN(trade.Price) ? trade.GrossPnl.Value / trade.Symbol.GetTickCost(trade.Price) : double.NaN;
                            rawValue = offset;
                            stringValue = trade.Symbol.FormatOffset(offset, SourceCode.Constants.Other.TicksSymbol);
                        }
                    }
                    break;
            }

            // Fills the display text from the raw value only when a formatted value is wanted and
            // no case set one; an empty string set by a case is kept as is.
            if (RequireFormattedValue && stringValue == null && rawValue != null)
                stringValue = rawValue.ToString();

            return (rawValue, stringValue);
        }

        /// <summary>
        /// Null-safe, unlike GetCellValue, so a row without a trade reports no symbol.
        /// </summary>
        public override Symbol CurrentSymbol => ((Trade)DataObject)?.Symbol;
    }
}
