/*
 * Represents one saved order as a row in a table renderer. It holds the SavedOrderParameters
 * together with selected and modified flags, and supplies the table's column definitions. For each
 * column index, GetCellValue returns a raw value and a display string. The index constants are
 * positions in the Columns list. When no specific formatter is applied, the display string falls
 * back to the value's ToString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OrderEntryPanel.ViewModels
{
    internal class SavedOrderTableItem : TableItem
    {
        /// <summary>
        /// Each constant is the index of its definition in Columns. Reordering one list without the
        /// other makes GetCellValue fill a column under the wrong header.
        /// </summary>
        internal const int AccountColumn = 0;
        internal const int SymbolColumn = 1;
        internal const int SymbolDescriptionColumn = 2;
        internal const int SideColumn = 3;
        internal const int TypeColumn = 4;
        internal const int QuantityColumn = 5;
        internal const int PriceColumn = 6;
        internal const int TriggerPriceColumn = 7;
        internal const int TimeInForceColumn = 8;
        internal const int StopLossColumn = 9;
        internal const int TakeProfitColumn = 10;
        internal const int ConnectionColumn = 11;
        internal const int SelectedColumn = 12;
        /// <summary>
        /// Lines up with the "column.new" header. Its cell shows upper-cased localized new or
        /// modified text chosen by IsModified.
        /// </summary>
        internal const int StateColumn = 13;
        internal const int ModifiedColumn = 14;
        internal const int GroupColumn = 15;
        private bool isSelected;
        private bool isModified;
        /// <summary>
        /// Set only by the parameterized constructor. It stays null for rows made with the
        /// parameterless constructor.
        /// </summary>
        private readonly SavedOrderParameters savedOrder;
        /// <summary> Returns collection of table columns for OrderEntryPanel
        /// </summary>
        private static List<TableColumnDefinition> Columns
        {
            // Each read builds a fresh list, so the width doubling below never builds up across
            // reads, and edits a caller makes to one list do not reach the next.
            get
            {
                // Every column starts at width 70. The symbol description, connection and group
                // columns start not visible, and group is also marked Hidden. MenuIndex values go
                // up in steps of 100, except the selected column at 1250.
                var columns = new List<TableColumnDefinition>
                {
                    new (loc.key("column.account"), TableComparingType.String,70,true){MenuIndex=100, HeaderToolTip= loc.key("column.account_menu")},
                    new (loc.key("column.symbol"),TableComparingType.String,70,true){MenuIndex=200, HeaderToolTip= loc.key("column.symbol_menu")},
                    new (loc.key("column.symbol_description"),TableComparingType.String,70,true){Visible=false, MenuIndex=300, HeaderToolTip= loc.key("column.symbol_description_menu")},
                    new (loc.key("column.side"),TableComparingType.String,70,true){MenuIndex=400, HeaderToolTip= loc.key("column.side_menu")},
                    new (loc.key("column.type"),TableComparingType.String,70,true){MenuIndex=500, HeaderToolTip=loc.key("column.type_menu")},
                    new (loc.key("column.quantity"),TableComparingType.Numeric,70,true){MenuIndex=600, HeaderToolTip=loc.key("column.quantity")},
                    new (loc.key("column.price"),TableComparingType.Numeric,70,true){MenuIndex=700, HeaderToolTip=loc.key("column.price")},
                    new (loc.key("column.trigger_price"),TableComparingType.Numeric,70,true){MenuIndex=800, HeaderToolTip=loc.key("column.trigger_price")},
                    new (loc.key("column.time_inforce"),TableComparingType.String,70,true){MenuIndex=900, HeaderToolTip=loc.key("column.time_inforce")},
                    new (loc.key("column.sl"),TableComparingType.String,70,true){MenuIndex=1000, HeaderToolTip=loc.key("column.sl_menu")},
                    new (loc.key("column.tp"),TableComparingType.String,70,true){MenuIndex=1100, HeaderToolTip=loc.key("column.tp_menu")},
                    new (loc.key("column.connection"),TableComparingType.String,70,true){Visible=false, MenuIndex=1200, HeaderToolTip=loc.key("column.connection")},
                    new (loc.key("column.selected"),TableComparingType.String,70,true){MenuIndex=1250, HeaderToolTip=loc.key("column.selected_menu")},
                    new (loc.key("column.new"),TableComparingType.String,70,true){MenuIndex=1300, HeaderToolTip=loc.key("column.new")},
                    new (loc.key("column.modified"),TableComparingType.String,70,true){MenuIndex=1400, HeaderToolTip=loc.key("column.modified")},
                    new (loc.key("column.group"),TableComparingType.String,70,true){Visible=false, MenuIndex=1500, HeaderToolTip=loc.key("column.group_menu"), Hidden=true},
                };
                // Doubles the account and symbol columns from 70 to 140.
                columns [0].Width *= 2;
                columns [1].Width *= 2;
                return columns;
            }
        }
        public override List<TableColumnDefinition> ColumnsDefinition => Columns;
        /// <summary>
        /// Null when the row has no saved order, as with the parameterless constructor.
        /// </summary>
        public override Symbol CurrentSymbol => SavedOrder?.Symbol;
        public override Account CurrentAccount => SavedOrder?.Account;
        public bool IsSelected { get => isSelected; internal set => isSelected = value; }
        public bool IsModified { get => isModified; internal set => isModified = value; }
        public SavedOrderParameters SavedOrder => savedOrder;

        public SavedOrderTableItem()
        {
        }

        public SavedOrderTableItem(SavedOrderParameters savedOrder)
        {
            this.savedOrder = savedOrder;
            DataObject = savedOrder;
        }

        /// <inheritdoc/>
        public override (object, string) GetCellValue(int columnIndex, bool requireFormattedValue = true)
        {
            // Both stay null for column indexes that no case handles.
            string formattedValue=default;
            object value=default;
            switch (columnIndex)
            {
                case AccountColumn:
                    value = CurrentAccount;
                    // A row with no saved order or no resolved account shows an empty name.
                    formattedValue=CurrentAccount?.GetCurrentName();
                    break;
                case SymbolColumn:
                    // No formatter here, so the display text comes from the symbol's ToString in
                    // the fallback.
                    value = CurrentSymbol;
                    break;
                case SymbolDescriptionColumn:
                    value = SavedOrder?.Symbol?.Description;
                    break;
                case SideColumn:
                    value = SavedOrder?.Side;
                    break;
                case TypeColumn:
                    value = SavedOrder?.OrderType?.Name;
                    break;
                case QuantityColumn:
                    // NaN marks an unset quantity. Both outputs stay null and the cell is empty.
                    if (!double.IsNaN(SavedOrder.Quantity))
                    {
                        var quantity=SavedOrder.Quantity;
                        // Sells are shown negative. A sell of 5 gives the value -5, formatted by
                        // the symbol's FormatQuantity(-5).
                        if (SavedOrder.Side == Side.Sell)
                            quantity *= -1;
                        value = quantity;
                        formattedValue = CurrentSymbol?.FormatQuantity(quantity);
                    }
                    break;
                case PriceColumn:
                    // NaN price leaves both outputs null, so the fallback does not fill in "NaN".
                    if (!double.IsNaN(SavedOrder.Price))
                    {
                        value = SavedOrder.Price;
                        formattedValue = CurrentSymbol?.FormatPrice(SavedOrder.Price);
                    }
                    break;
                case TriggerPriceColumn:
                    if (!double.IsNaN(SavedOrder.TriggerPrice))
                    {
                        value = SavedOrder.TriggerPrice;
                        formattedValue = CurrentSymbol?.FormatPrice(SavedOrder.TriggerPrice);
                    }
                    break;
                case TimeInForceColumn:
                    value = SavedOrder?.TimeInForce;
                    break;
                case StopLossColumn:
                    // With several stop-loss items the cell shows localized "multiple" text. With
                    // exactly one, it shows that stop loss's price.
                    if (SavedOrder.StopLossItems != null && SavedOrder.StopLossItems.Count > 0)
                    {
                        if (SavedOrder.StopLossItems.Count > 1)
                            value = loc._("_multiple_sl", null, "OrderEntryPanel");
                        else
                        {
                            value = SavedOrder.StopLoss!.Price;
                            // Only an absolute price uses the symbol's price format. Any other
                            // measurement is printed with the invariant culture, so an offset of
                            // 12.5 shows as "12.5" whatever the user's decimal separator.
                            if(SavedOrder.StopLoss.PriceMeasurement==PriceMeasurement.Price)
                                formattedValue = CurrentSymbol?.FormatPrice(SavedOrder.StopLoss!.Price);
                            else
                                formattedValue = SavedOrder.StopLoss!.Price.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                            
                    }
                    break;
                case TakeProfitColumn:
                    // Follows the stop-loss logic, but the guard tests the TakeProfit object
                    // before counting TakeProfitItems.
                    if(SavedOrder.TakeProfit!=null && SavedOrder.TakeProfitItems.Count > 0)
                    {
                        if (SavedOrder.TakeProfitItems.Count > 1)
                            value = loc._("_multiple_sl", null, "OrderEntryPanel");
                        else
                        {
                            value = SavedOrder.TakeProfit.Price;
                            if(SavedOrder.TakeProfit.PriceMeasurement==PriceMeasurement.Price)
                                formattedValue = CurrentSymbol?.FormatPrice(SavedOrder.TakeProfit!.Price);
                            else
                                formattedValue = SavedOrder.TakeProfit!.Price.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                    break;
                case ConnectionColumn:
                    // Resolved through the symbol, so the cell is empty when the symbol or its
                    // connection is null.
                    value = CurrentSymbol?.Connection?.Name;
                    break;
                case SelectedColumn:
                    // The boolean becomes "True" or "False" through the ToString fallback.
                    value = IsSelected;
                    break;
                case StateColumn:
                    // ToUpper uses the current culture.
                    value=(!IsModified ? loc._("column.new", null, "OrderEntryPanel"): loc._("column.modified", null, "OrderEntryPanel")).ToUpper();
                    break;
                case GroupColumn:
                    value = SavedOrder?.SavedGroupId;
                    break;
            }

            // The fallback runs only when formatted text is requested. With requireFormattedValue
            // false, a populated value can come back with a null string.
            if (requireFormattedValue && formattedValue == null && value != null)
                formattedValue = value.ToString();
            return (value, formattedValue);
        }

        internal static readonly string TableName = "SavedOrders";
    }

}
