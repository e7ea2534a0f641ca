/*
 * Extends the order table row with seven extra columns whose values come from the order's
 * AdditionalInfo items. ColumnsDefinition appends these columns after the inherited ones and hides
 * one inherited column. GetCellValue answers the new column indices itself and passes every other
 * index to the base row. The same string constants serve both as localization keys for the headers
 * and as lookup keys into AdditionalInfo, so renaming one changes both.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OrdersPanel.SpecialOrders;

class SpecialOrderTableItem : OrdersPanel.Orders.OrderTableItem
{
    const string ProductCode = "Product code";
    const string DisclosedQty = "Disclosed qty";
    const string Trailing = "Trailing";
    const string ExchOrderId = "ExchOrderID";
    const string AtMarket = "AtMarket";
    const string IsTriggered = "IsTriggered";
    const string LimitOrderType = "LimitOrderType";
    const string OrderStatus = "Order status";

    const string ProductCodeTooltip = "Product code tooltip";
    const string DisclosedQtyTooltip = "Disclosed qty tooltip";
    const string TrailingTooltip = "Trailing tooltip";
    const string ExchOrderIdTooltip = "ExchOrderID tooltip";
    const string AtMarketTooltip = "AtMarket tooltip";
    const string IsTriggeredTooltip = "IsTriggered tooltip";
    const string OrderStatusTooltip = "Order status tooltip";

    public override List<TableColumnDefinition> ColumnsDefinition
    {
        get
        {
            // Builds a new list on each call: the base columns come first and the seven special
            // columns are appended after them.
            var definition = new List<TableColumnDefinition>();
            definition.AddRange(base.ColumnsDefinition);
            // Hiding the column leaves it in the list, so the indices of the columns after it do
            // not shift.
            definition[23].Hidden = true;
            definition.AddRange(SpecialColumns);
            return definition;
        }
    }

    public SpecialOrderTableItem()
    {
    }

    public SpecialOrderTableItem(IOrder order) : base(order)
    {
    }

    /// <summary>
    /// Static and shared by every row; their order must match GetCellValue's cases 28 to 34.
    /// </summary>
    private static readonly List<TableColumnDefinition> SpecialColumns = new()
    {
        new TableColumnDefinition(loc.key(ProductCode), TableComparingType.Text, 70, true, false)
        {
            AllowGrouping = true,
            HeaderToolTip = loc.key(ProductCodeTooltip)
        },
        new TableColumnDefinition(loc.key(DisclosedQty), TableComparingType.Double, 70, true, false)
        {
            AllowGrouping = true,
            HeaderToolTip = loc.key(DisclosedQtyTooltip)
        },
        new TableColumnDefinition(loc.key(Trailing), TableComparingType.Double, 70, true, false)
        {
            AllowGrouping = true,
            HeaderToolTip = loc.key(TrailingTooltip)
        },
        new TableColumnDefinition(loc.key(ExchOrderId), TableComparingType.Text, 70, true, false){AllowGrouping = true, HeaderToolTip = loc.key(ExchOrderIdTooltip)},
        new TableColumnDefinition(loc.key(AtMarket), TableComparingType.Text, 70, true, false){AllowGrouping = true, HeaderToolTip = loc.key(AtMarketTooltip)},
        new TableColumnDefinition(loc.key(IsTriggered), TableComparingType.Text, 70, true, false){AllowGrouping = true, HeaderToolTip = loc.key(IsTriggeredTooltip)},
        new TableColumnDefinition(loc.key(OrderStatus), TableComparingType.Text, 70, true, false){AllowGrouping = true, HeaderToolTip = loc.key(OrderStatusTooltip)},
    };

    public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
    {
        // The direct cast throws if the row holds anything other than an IOrder.
        var order = (IOrder) DataObject;
        string formatted;
        object value;
        switch (columnIndex)
        {
            case 28:
                // If AdditionalInfo is null or lacks the item, value is a boxed int 0 and the text
                // is "0", and every case below does the same.
                if (order.AdditionalInfo != null && order.AdditionalInfo.TryGetItem(ProductCode, out var productCodeItem))
                    formatted = (value = productCodeItem.Value) + string.Empty;
                else
                    formatted = (value = 0) + string.Empty;
                break;

            case 29:
                if (order.AdditionalInfo != null && order.AdditionalInfo.TryGetItem(DisclosedQty, out var disclosedQtyItem))
                {
                    // Unboxing requires the stored value to be a double; any other type throws.
                    var quantity = (double) disclosedQtyItem.Value;
                    value = quantity;
                    // The symbol formats the quantity, following the lots flag that is shared with
                    // the other order rows.
                    formatted = order.Symbol.FormatQuantity(quantity, DisplayQuantityInLots);
                }
                else
                    formatted = (value = 0) + string.Empty;
                break;

            case 30:
                if (order.AdditionalInfo != null && order.AdditionalInfo.TryGetItem(Trailing, out var trailingItem))
                {
                    var offset = (double) trailingItem.Value;
                    // Offsets that IsNanOrDefault flags are shown blank, while value still holds
                    // the raw number.
                    formatted = offset.IsNanOrDefault() ? string.Empty : order.Symbol.FormatPrice(offset);
                    value = offset;
                }
                else
                    formatted = (value = 0) + string.Empty;
                break;

            case 31:
                if (order.AdditionalInfo != null && order.AdditionalInfo.TryGetItem(ExchOrderId, out var exchOrderIdItem))
                    formatted = (value = exchOrderIdItem.Value) + string.Empty;
                else
                    formatted = (value = 0) + string.Empty;
                break;

            case 32:
                if (order.AdditionalInfo != null && order.AdditionalInfo.TryGetItem(AtMarket, out var atMarketItem))
                    formatted = (value = atMarketItem.Value) + string.Empty;
                else
                    formatted = (value = 0) + string.Empty;
                break;

            case 33:
                if (order.AdditionalInfo != null && order.AdditionalInfo.TryGetItem(IsTriggered, out var isTriggeredItem))
                    formatted = (value = isTriggeredItem.Value) + string.Empty;
                else
                    formatted = (value = 0) + string.Empty;
                break;

            case 34:
                // Column 34 reads the order-status item, matching its header in SpecialColumns.
                if (order.AdditionalInfo != null && order.AdditionalInfo.TryGetItem(OrderStatus, out var orderStatusItem))
                    formatted = (value = orderStatusItem.Value) + string.Empty;
                else
                    formatted = (value = 0) + string.Empty;
                break;

            default:
                // Indices 0 to 27, and any index above 34, go to the base row.
                return base.GetCellValue(columnIndex, RequireFormattedValue);
        }

        // Concatenation with string.Empty never produces null, so this fallback can only apply to
        // text returned by FormatQuantity or FormatPrice.
        if (RequireFormattedValue && formatted == null && value != null)
            formatted = value.ToString();

        return (value, formatted);
    }
}
