/*
 * Builds a notification deal ticket from a trading request and its result. Success maps to a
 * completed ticket and any other status to a failed one. The constructor then checks the runtime
 * type of the request parameters in a fixed order (close position, cancel, modify, order request,
 * anything else), and the first match wins. Each branch sets the header, the description and its
 * own row list, and wires CustomAction to open the "Order history" plugin with that list. The
 * interface members resolve connection, symbol and account from the request parameters on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace NotificationCenterPlugin.DealTickets;

internal sealed class TradingOperationDealTicket : DealTicket, IConnectionBindedObject, ICurrentSymbol, ICurrentAccount
{
    /// <summary>
    /// The source for the connection, symbol and account lookups below.
    /// </summary>
    private readonly TradingRequestParameters _requestParameters;
    private readonly TradingOperationResult _tradingOperationResult;

    string IConnectionBindedObject.ConnectionId => this._requestParameters.ConnectionId;

    Symbol ICurrentSymbol.CurrentSymbol
    {
        get
        {
            // Only order requests carry a symbol; every other request yields null.
            if (this._requestParameters is not OrderRequestParameters orderRequestParameters)
                return null!;

            // When only a SymbolId is present, the symbol is looked up through Core on the
            // request's connection, with the download option allowing a fetch.
            return orderRequestParameters.Symbol ?? Core.Instance.GetSymbol(new GetSymbolRequestParameters
            {
                SymbolId = orderRequestParameters.SymbolId
            }, orderRequestParameters.ConnectionId, NonFixedListDownload.Download);
        }
        set { }
    }

    Account ICurrentAccount.CurrentAccount
    {
        get
        {
            // As for the symbol, non-order requests have no account.
            if (this._requestParameters is not OrderRequestParameters orderRequestParameters)
                return null!;
            if (orderRequestParameters.Account != null)
                return orderRequestParameters.Account;

            // The fallback searches the connection's accounts by id; the result is null if the
            // connection is unknown or no account matches.
            Connection connection = Core.Instance.Connections[orderRequestParameters.ConnectionId];
            if (connection == null)
                return null!;

            return connection.BusinessObjects.Accounts.FirstOrDefault(x => x.Id == orderRequestParameters.AccountId);
        }
        set { }
    }

    public TradingOperationDealTicket(TradingRequestParameters requestParameters, TradingOperationResult result)
    {
        this._requestParameters = requestParameters;
        this._tradingOperationResult = result;

        // Any status other than Success counts as failed.
        base.Type = result.Status == TradingOperationResultStatus.Success
            ? DealTicketType.TradingOperationComplete : DealTicketType.TradingOperationFailed;

        // Branch order matters: a request matching several patterns takes the earliest branch, so
        // reordering changes which header and rows it gets.
        if (requestParameters is ClosePositionRequestParameters closePositionRequestParameters)
        {
            // " with error" is added only for failed results; successful ones keep the
            // interpolation's empty text.
            base.Header = $"Close position operation completed {(base.Type == DealTicketType.TradingOperationFailed ? "with error" : "")}";
            base.Description = $"Close position #{closePositionRequestParameters.Position.Id}";

            // The list is captured by this branch's local SendAction, so each branch sends only
            // its own rows.
            var items = new List<DealTicketItem>
            {
                new DealTicketItem("Request ID", closePositionRequestParameters.RequestId, 0),
                new DealTicketItem("Position ID", closePositionRequestParameters.Position.Id, 0),
                new DealTicketItem("Lot to close", closePositionRequestParameters.Position.Symbol.FormatQuantity(closePositionRequestParameters.CloseQuantity, true, false), 0),
                new DealTicketItem("Result status", result.Status, 0)
            };

            // The lambda defers the call, so Header is read when the ticket is clicked rather than
            // now.
            base.CustomAction = () => SendAction();

            void SendAction()
            {
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = "Order history",
                    Parameters = new PluginParameters("Title", this.Header)
                        .Add("Items", items)
                });
            }
        }
        else if (requestParameters is CancelOrderRequestParameters cancelOrderRequestParameters)
        {
            // Same pattern as the close branch, identified by the order id rather than a position.
            base.Header = $"Cancel order operation completed {(base.Type == DealTicketType.TradingOperationFailed ? "with error" : "")}";
            base.Description = $"Cancel order #{cancelOrderRequestParameters.OrderId}";

            var items = new List<DealTicketItem>
            {
                new DealTicketItem("Request ID", cancelOrderRequestParameters.RequestId, 0),
                new DealTicketItem("Order ID", cancelOrderRequestParameters.OrderId, 0),
                new DealTicketItem("Result status", result.Status, 0)
            };

            base.CustomAction = () => SendAction();

            void SendAction()
            {
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = "Order history",
                    Parameters = new PluginParameters("Title", this.Header)
                        .Add("Items", items)
                });
            }
        }
        else if (requestParameters is ModifyOrderRequestParameters modifyOrderRequestParameters)
        {
            base.Header = $"Modify order operation completed {(base.Type == DealTicketType.TradingOperationFailed ? "with error" : "")}";
            base.Description = $"Modify order #{modifyOrderRequestParameters.OrderId}";

            // Rows mirror the cancel branch, with the request's order id rather than the result's.
            var items = new List<DealTicketItem>
            {
                new DealTicketItem("Request ID", modifyOrderRequestParameters.RequestId, 0),
                new DealTicketItem("Order ID", modifyOrderRequestParameters.OrderId, 0),
                new DealTicketItem("Result status", result.Status, 0)
            };

            base.CustomAction = () => SendAction();

            void SendAction()
            {
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = "Order history",
                    Parameters = new PluginParameters("Title", this.Header)
                        .Add("Items", items)
                });
            }
        }
        else if (requestParameters is OrderRequestParameters orderRequestParameters)
        {
            base.Header = $"Send order operation completed {(base.Type == DealTicketType.TradingOperationFailed ? "with error" : "")}";
            // A result message takes priority; otherwise the description is the result's order id,
            // or the literal "null" when there is none.
            if (string.IsNullOrEmpty(result.Message))
                base.Description = $"Order #{(string.IsNullOrEmpty(result.OrderId) ? "null" : result.OrderId)}";
            else
                base.Description = result.Message;

            // The Order ID row comes from the result, since a new order has no id in its request.
            var items = new List<DealTicketItem>
            {
                new DealTicketItem("Request ID", orderRequestParameters.RequestId, 0),
                new DealTicketItem("Result status", result.Status, 0),
                new DealTicketItem("Order ID", result.OrderId, 0)
            };

            // The row is labelled "Error message" whenever any message is present, regardless of
            // status.
            if (!string.IsNullOrEmpty(result.Message))
                items.Add(new DealTicketItem("Error message", result.Message, 0));

            base.CustomAction = () => SendAction();

            void SendAction()
            {
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = "Order history",
                    Parameters = new PluginParameters("Title", this.Header)
                        .Add("Items", items)
                });
            }
        }
        else
        {
            // Fallback for request types not matched above; the header uses the request's Type and
            // never adds " with error".
            base.Header = $"{requestParameters.Type} operation completed";

            base.Description = result.Message;

            // Without a message the description is built from the request id and status: request 7
            // with status Success and no order id gives "Operation with RequestId: #7 was
            // completed with status: Success", and a result id is appended when present.
            if (string.IsNullOrEmpty(result.Message))
            {
                if (string.IsNullOrEmpty(result.OrderId))
                    base.Description = $"Operation with RequestId: #{requestParameters.RequestId} was completed with status: {result.Status}";
                else
                    base.Description = $"Operation with RequestId: #{requestParameters.RequestId} was completed with status: {result.Status}. Result id {result.OrderId}";
            }
            else
                base.Description = result.Message;

            // Kept empty, so the plugin opens with just the title.
            var items = new List<DealTicketItem>();

            base.CustomAction = () => SendAction();

            // Identical to the other branches' SendAction, but it sends an empty row list.
            void SendAction()
            {
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = "Order history",
                    Parameters = new PluginParameters("Title", this.Header)
                        .Add("Items", items)
                });
            }
        }
    }
}
