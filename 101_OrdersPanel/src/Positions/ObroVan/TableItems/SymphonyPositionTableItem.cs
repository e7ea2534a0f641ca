/*
 * Defines the table row for the panel above. It extends the base position columns with nine extra
 * columns whose cell values come from the position's AdditionalInfo entries. Each read of
 * ColumnsDefinition builds a new list, hides two base columns and appends one shared static column
 * list. GetCellValue maps each added column's index to an AdditionalInfo key, replaces the base
 * value of column 9 with a last price, and passes every other index to the base item. A missing
 * entry gives a sort value of 0, with empty text, or "0" for the product code column.
 */
using OrdersPanel.Positions;
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OrdersPanel.Positions.ObroVan.TableItems
{
    internal class SymphonyPositionTableItem : PositionTableItem
    {
        /// <summary>
        /// ConvertToPossibleValues serves as the tooltip key of the product code column below; that
        /// column's title uses AdditionalInfoKeys.ProductCode, not ProductCode.
        /// </summary>
        internal const string ProductCode = "Product code";
        internal const string ConvertToPossibleValues = "Convert to possible values";
        internal const string NRML = "NRML";
        internal const string MIS = "MIS";
        internal const string CNC = "CNC";
        internal const string NSECM = "NSECM";

        /// <summary>
        /// Definition of columns that will show row customized data.
        /// </summary>
        public override List<TableColumnDefinition> ColumnsDefinition
        {
            get
            {
                // AddRange copies references, not column objects, so the Hidden flags below are
                // set on the same instances the base property returns.
                List<TableColumnDefinition> columnsDefinition = new();
                columnsDefinition.AddRange(base.ColumnsDefinition);
                // Base columns 14 and 15 are hidden rather than removed so that every later index,
                // including the appended ones, keeps its position.
                columnsDefinition[14].Hidden = true;
                columnsDefinition[15].Hidden = true;
                // Appending after the base list gives these columns indexes that follow the base
                // count; GetCellValue cases 28 to 36 depend on that count.
                columnsDefinition.AddRange(s_symphonyColumns);

                return columnsDefinition;
            }
        }
        /// <summary>
        /// A single static list shared by every instance and every read. Its order gives the
        /// indexes GetCellValue switches on: product code, open qty, close qty, highest, lowest,
        /// avg close, cash flow, commission and max open quantity.
        /// </summary>
        private static readonly List<TableColumnDefinition> s_symphonyColumns = new()
        {
            new TableColumnDefinition(loc.key(AdditionalInfoKeys.ProductCode), TableComparingType.String, 70)
            {
                // Among the added columns, only this one allows grouping.
                AllowGrouping = true,
                HeaderToolTip = loc.key(ConvertToPossibleValues)
            },
            new TableColumnDefinition(loc.key(ColumnsTitles.OpenQty), TableComparingType.Number, 70)
            {
                HeaderToolTip = loc.key("Opened on postion of type {0} the number of contracts was...."),
                ShowTotal = true,
            },
            new TableColumnDefinition(loc.key(ColumnsTitles.CloseQty), TableComparingType.Number, 70)
            {
                HeaderToolTip = loc.key("The number of contracts left on the current position type..."),
                ShowTotal = true,
            },
            new TableColumnDefinition(loc.key(AdditionalInfoKeys.HighestPrice), TableComparingType.Number, 70)
            {
                HeaderToolTip = loc.key(AdditionalInfoKeys.HighestPrice)
            },
            new TableColumnDefinition(loc.key(AdditionalInfoKeys.LowestPrice), TableComparingType.Number, 70)
            {
                HeaderToolTip = loc.key(AdditionalInfoKeys.LowestPrice)
            },
            new TableColumnDefinition(loc.key(ColumnsTitles.AvgClosePrice), TableComparingType.Number, 70)
            {
                HeaderToolTip = loc.key(ColumnsTitles.AvgClosePrice)
            },
            new TableColumnDefinition(loc.key(ColumnsTitles.CashFlow), TableComparingType.Number, 70)
            {
                HeaderToolTip = loc.key(ColumnsTitles.CashFlow)
            },
            new TableColumnDefinition(loc.key(ColumnsTitles.CommissionAccrued), TableComparingType.Number, 70)
            {
                HeaderToolTip = loc.key(ColumnsTitles.CommissionAccrued)
            },
            new TableColumnDefinition(loc.key(ColumnsTitles.MaxOpenQuantity), TableComparingType.Number, 70)
            {
                HeaderToolTip = loc.key(ColumnsTitles.MaxOpenQuantity)
            },
        };


        /// <summary>
        /// Initializes a new instance of the <see cref="SymphonyPositionTableItem"/> class.
        /// </summary>
        public SymphonyPositionTableItem() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SymphonyPositionTableItem"/> class.
        /// </summary>
        public SymphonyPositionTableItem(Position position)
            : base(position)
        {
        }

        #region Methods

        /// <summary>
        /// Gets the displaying and sorting values for specified cell.
        /// </summary>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="RequireFormattedValue">if set to <c>true</c> the method requires formatted value. Otherwise just sorting value is required.</param>
        /// <returns>(object: sorting value, string: displaying value).</returns>
        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            // The cast assumes the row was built with a Position, as the Position constructor
            // provides; case 9 also checks for the ClosedPosition subtype.
            Position position = (Position)this.DataObject;

            AdditionalInfoItem item = null;
            string displayingValue;
            object sortingValue;

            // In each case, AdditionalInfo?. combined with == true treats a null AdditionalInfo
            // the same as a missing key, so both fall into the else branch.
            switch (columnIndex)
            {
                // Open rows show the symbol's Last price, closed rows show LastTradedPrice; both
                // use the symbol's price format.
                case 9:
                    double last = position.Symbol.Last;
                    if (position is ClosedPosition closedPosition)
                    {
                        last = closedPosition.LastTradedPrice;
                    }

                    sortingValue = last;
                    displayingValue = position.Symbol.FormatPrice(last);
                    break;
                case 28:
                    // The raw value is kept for sorting; if it is not a string, the as-cast gives
                    // null text, which the fallback at the end replaces with ToString when
                    // formatted text is required.
                    if (position.AdditionalInfo?.TryGetItem(AdditionalInfoKeys.ProductCode, out item) == true)
                    {
                        sortingValue = item.Value;
                        displayingValue = item.Value as string;
                    }
                    else
                    {
                        displayingValue = "0";
                        sortingValue = 0;
                    }
                    break;
                case 29:
                    if (position.AdditionalInfo?.TryGetItem(AdditionalInfoKeys.OpenQty, out item) == true)
                    {
                        sortingValue = item.Value;
                        // The cast to double unboxes, so the stored value must be a boxed double;
                        // the text uses the account currency format.
                        displayingValue = position.Account.AccountCurrency.FormatPriceWithCurrency((double)item.Value);
                    }
                    else
                    {
                        displayingValue = string.Empty;
                        sortingValue = 0;
                    }
                    break;
                case 36:
                    if (position.AdditionalInfo?.TryGetItem(AdditionalInfoKeys.OpenQty, out item) == true)
                    {
                        // Adds gross PnL to the open quantity entry, counting a null PnL as 0; for
                        // example, OpenQty 1000 and GrossPnL 25 give 1025, shown in account
                        // currency.
                        sortingValue = (double)item.Value + (position.GrossPnL?.Value ?? 0);
                        displayingValue = position.Account.AccountCurrency.FormatPriceWithCurrency((double)sortingValue);
                    }
                    else
                    {
                        displayingValue = string.Empty;
                        sortingValue = 0;
                    }
                    break;
                case 30:
                    if (position.AdditionalInfo?.TryGetItem(AdditionalInfoKeys.CloseQty, out item) == true)
                    {
                        sortingValue = item.Value;
                        // The close quantity uses the symbol's quantity format with
                        // fillUpDelimiter enabled.
                        displayingValue = position.Symbol.FormatQuantity((double)item.Value, fillUpDelimiter: true);
                    }
                    else
                    {
                        displayingValue = string.Empty;
                        sortingValue = 0;
                    }
                    break;
                case 31:
                    if (position.AdditionalInfo?.TryGetItem(AdditionalInfoKeys.HighestPrice, out item) == true)
                    {
                        sortingValue = item.Value;
                        // The highest price uses the symbol's price format, while the lowest price
                        // in case 32 uses the account currency format.
                        displayingValue = position.Symbol.FormatPrice((double)item.Value);
                    }
                    else
                    {
                        displayingValue = string.Empty;
                        sortingValue = 0;
                    }
                    break;
                case 32:
                    if (position.AdditionalInfo?.TryGetItem(AdditionalInfoKeys.LowestPrice, out item) == true)
                    {
                        sortingValue = item.Value;
                        displayingValue = position.Account.AccountCurrency.FormatPriceWithCurrency((double)item.Value);
                    }
                    else
                    {
                        displayingValue = string.Empty;
                        sortingValue = 0;
                    }
                    break;
                case 33:
                    if (position.AdditionalInfo?.TryGetItem(AdditionalInfoKeys.AvgClosePrice, out item) == true)
                    {
                        sortingValue = item.Value;
                        // The average close price is formatted with FormatQuantity, as in case 30.
                        displayingValue = position.Symbol.FormatQuantity((double)item.Value, fillUpDelimiter: true);
                    }
                    else
                    {
                        displayingValue = string.Empty;
                        sortingValue = 0;
                    }
                    break;
                case 34:
                    if (position.AdditionalInfo?.TryGetItem(AdditionalInfoKeys.CashFlow, out item) == true)
                    {
                        sortingValue = item.Value;
                        // Cash flow uses the symbol's price format; commission in case 35 uses the
                        // account currency.
                        displayingValue = position.Symbol.FormatPrice((double)item.Value);
                    }
                    else
                    {
                        displayingValue = string.Empty;
                        sortingValue = 0;
                    }
                    break;
                case 35:
                    if (position.AdditionalInfo?.TryGetItem(AdditionalInfoKeys.CommissionAccrued, out item) == true)
                    {
                        sortingValue = item.Value;
                        displayingValue = position.Account.AccountCurrency.FormatPriceWithCurrency((double)item.Value);
                    }
                    else
                    {
                        displayingValue = string.Empty;
                        sortingValue = 0;
                    }
                    break;
                default:
                    // Every other index returns the base result directly, skipping the fallback
                    // below.
                    return base.GetCellValue(columnIndex, RequireFormattedValue);
            }

            // The fallback applies only when formatted text is requested: null text with a
            // non-null sort value becomes that value's ToString.
            if (RequireFormattedValue)
            {
                if (displayingValue == null && sortingValue != null)
                {
                    displayingValue = sortingValue.ToString();
                }
            }

            // When RequireFormattedValue is false, the display text can still be null, as with a
            // non-string product code.
            return (sortingValue, displayingValue);
        }
        #endregion
    }
}
