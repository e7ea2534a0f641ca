/*
 * Turns one order-history record into a notification deal ticket. The constructor derives the
 * ticket type, header and one-line description from the order's status, price fields and account,
 * and builds the detail rows from the order type's own deal ticket items. CustomAction is set last
 * so that clicking the ticket opens the "Order history" plugin with the header and those rows. The
 * three interfaces expose the record's connection, symbol and account read-only.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using Application = TradingPlatform.PresentationLayer.Plugins.Application;

namespace NotificationCenterPlugin.DealTickets;

internal sealed class OrderHistoryDealTicket : DealTicket, IConnectionBindedObject, ICurrentSymbol, ICurrentAccount
{
    /// <summary>
    /// Built once in the constructor, possibly with an extra "Original status" row appended, and
    /// handed to the plugin on each click.
    /// </summary>
    private IList<DealTicketItem> _items;
    private readonly OrderHistory _orderHistory;

    string IConnectionBindedObject.ConnectionId => this.OrderHistory.ConnectionId;

    Symbol ICurrentSymbol.CurrentSymbol
    {
        get => this.OrderHistory.Symbol;
        // Assignments are ignored; the symbol always comes from the order history.
        set { }
    }

    Account ICurrentAccount.CurrentAccount
    {
        get => this.OrderHistory.Account;
        set { }
    }

    public OrderHistory OrderHistory => this._orderHistory;

    public OrderHistoryDealTicket(OrderHistory orderHistory)
    {
        this._orderHistory = orderHistory;

        // Refused, Inactive and other statuses have no dedicated ticket type and fall back to
        // Information, even though the header below still names Refused and Inactive.
        base.Type = orderHistory.Status switch
        {
            OrderStatus.Opened => DealTicketType.OrderOpened,
            OrderStatus.PartiallyFilled => DealTicketType.OrderPartiallyFilled,
            OrderStatus.Filled => DealTicketType.OrderFilled,
            OrderStatus.Cancelled => DealTicketType.OrderCancelled,
            _ => DealTicketType.Information
        };

        // A missing order type gives a null name, and concatenation treats it as empty, so the
        // header becomes " order placed" and similar.
        string orderTypeName = orderHistory.OrderType?.Name;

        base.Header = orderHistory.Status switch
        {
            OrderStatus.Opened => orderTypeName + " order placed",
            OrderStatus.PartiallyFilled => "Partially filled " + orderTypeName + " order",
            OrderStatus.Filled => orderTypeName + " order filled",
            OrderStatus.Cancelled => orderTypeName + " order cancelled",
            OrderStatus.Refused => orderTypeName + " order refused",
            OrderStatus.Inactive => orderTypeName + " order inactive",
            _ => string.Empty
        };

        // Opened, Refused, Inactive and any other status all read as "placed" in the description.
        string statusText = orderHistory.Status switch
        {
            OrderStatus.PartiallyFilled => "filled",
            OrderStatus.Filled => "filled",
            OrderStatus.Cancelled => "cancelled",
            _ => "placed"
        };

        // A non-empty "Alias" custom property wins; otherwise the account's own name is shown.
        string accountAlias = Core.Instance.CustomAccountPropertiesProvider.GetProperty(orderHistory.Account, "Alias") as string;
        string accountName = string.IsNullOrEmpty(accountAlias) ? orderHistory.Account.Name : accountAlias;

        string price;
        // NaN or 0 means no price. Formatting tries the symbol's format, then maximum precision,
        // then "-".
        if (!double.IsNaN(orderHistory.Price) && orderHistory.Price != 0d)
            price = (orderHistory.Symbol.FormatPrice(orderHistory.Price) ?? orderHistory.Price.FormatPriceWithMaxPrecision(null)) ?? "-";
        else
            price = string.Empty;

        string triggerPrice;
        if (!double.IsNaN(orderHistory.TriggerPrice) && orderHistory.TriggerPrice != 0d)
            triggerPrice = (orderHistory.Symbol.FormatPrice(orderHistory.TriggerPrice) ?? orderHistory.TriggerPrice.FormatPriceWithMaxPrecision(null)) ?? "-";
        else
            triggerPrice = string.Empty;

        string originalStatus;
        // Only the first character is upper-cased, so "rejected" becomes "Rejected" and the rest
        // is kept as is.
        if (string.IsNullOrEmpty(orderHistory.OriginalStatus))
            originalStatus = string.Empty;
        else
            originalStatus = string.Concat(orderHistory.OriginalStatus[0].ToString().ToUpper().AsSpan(), orderHistory.OriginalStatus.AsSpan(1));

        // Filled quantity when non-zero, else total: filled 0 of total 5 shows 5, filled 2 of 5
        // shows 2.
        double quantity = orderHistory.FilledQuantity == 0d ? orderHistory.TotalQuantity : orderHistory.FilledQuantity;

        // When the limit price is empty the trigger price is shown in its place, and when both are
        // empty that slot is blank.
        base.Description = $"{orderHistory.Side} {orderHistory.Symbol.FormatQuantity(quantity, true, false)} {orderHistory.OrderTypeId} {orderHistory.Symbol.Name} {(string.IsNullOrEmpty(price) ? triggerPrice : price)} {statusText}{(!string.IsNullOrEmpty(originalStatus) ? " (" + originalStatus + ")" : string.Empty)} for {accountName}";

        // Seeded from the record so the order type can describe it; for filled states the quantity
        // is replaced with the same executed-or-total amount used in the description.
        var modifyParameters = new ModifyOrderRequestParameters(this.OrderHistory);
        if (orderHistory.Status == OrderStatus.Filled || orderHistory.Status == OrderStatus.PartiallyFilled)
            modifyParameters.Quantity = orderHistory.FilledQuantity == 0d ? orderHistory.TotalQuantity : orderHistory.FilledQuantity;

        // With no order type there are no type-specific rows, only the optional original status.
        this._items = this.OrderHistory.OrderType?.GetDealTicketItems(modifyParameters) ?? new List<DealTicketItem>();

        if (!string.IsNullOrEmpty(originalStatus))
            this._items.Add(new DealTicketItem("Original status", originalStatus, 0));

        base.CustomAction = this.ViewHistory;
    }

    /// <summary>
    /// Opens the "Order history" plugin, passing the header as its title and the stored rows as its
    /// items.
    /// </summary>
    private void ViewHistory()
    {
        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = "Order history",
            Parameters = new PluginParameters("Title", this.Header)
                .Add("Items", this._items)
        });
    }
}
