/*
 * Turns a trading request into a notification-center deal ticket, choosing its header, description
 * and labelled detail items by the request's concrete type. The type checks run in order and the
 * first match wins: close position, cancel order, modify order, any other order request, then a
 * generic fallback. The symbol and account exposed through the current-symbol and current-account
 * interfaces come from the request, with lookups through Core.Instance by id when the request does
 * not carry them. Activating the ticket opens a plugin with the header and the collected items.
 */
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace NotificationCenterPlugin;

internal sealed class TradingRequestDealTicket : DealTicket, IConnectionBindedObject, ICurrentSymbol, ICurrentAccount
{
	private const DealTicketType TradingRequestTicketType = (DealTicketType)6;
	private const NonFixedListDownload SymbolDownloadMode = (NonFixedListDownload)1;

	string IConnectionBindedObject.ConnectionId => request.ConnectionId;
	Symbol? ICurrentSymbol.CurrentSymbol
	{
		// Non-order requests have no symbol. Otherwise the symbol object on the request is
		// preferred, and a lookup by SymbolId on the request's own connection is used only when it
		// is null.
		get => request is not OrderRequestParameters order
			? null
			: order.Symbol ?? Core.Instance.GetSymbol(new GetSymbolRequestParameters { SymbolId = order.SymbolId }, order.ConnectionId, SymbolDownloadMode);

		// Assignments are ignored, so the value is always derived from the request.
		set { }
	}

	Account? ICurrentAccount.CurrentAccount
	{
		// The result is null if the connection is missing or if no account there has a matching
		// Id.
		get => request is not OrderRequestParameters order
			? null
			: order.Account ?? Core.Instance.Connections[order.ConnectionId]?.BusinessObjects.Accounts.FirstOrDefault(account => account.Id == order.AccountId);

		set { }
	}

	private readonly TradingRequestParameters request;
	private readonly List<DealTicketItem> items;

	public TradingRequestDealTicket(TradingRequestParameters parameters)
	{
		request = parameters;
		Type = TradingRequestTicketType;

		if (parameters is ClosePositionRequestParameters close)
		{
			string quantity = close.Position.Symbol.FormatQuantity(close.CloseQuantity, true, false);

			Header = a.j.쒩();
			Description = string.Concat(a.j.쒈(), close.Position.Id, a.j.쓉(), quantity);
			items = new List<DealTicketItem>
			{
				new DealTicketItem(a.j.쒼(), close.RequestId, 0),
				new DealTicketItem(a.j.쓰(), close.Position.Id, 0),
				new DealTicketItem(a.j.쒶(), quantity, 0)
			};
		}
		else if (parameters is CancelOrderRequestParameters cancel)
		{
			Header = a.j.쒘();
			Description = string.Concat(a.j.쓙(), cancel.OrderId);
			items = new List<DealTicketItem>
			{
				new DealTicketItem(a.j.쒔(), cancel.OrderId, 0),
				new DealTicketItem(a.j.쒼(), cancel.RequestId, 0)
			};
		}
		else if (parameters is ModifyOrderRequestParameters modify)
		{
			Header = a.j.쑿();
			Description = string.Concat(a.j.쓙(), modify.OrderId);
			// Items come from the order type and are sorted by SortIndex, or start empty when the
			// type or its result is null. The two inserts at index 0 then leave the request id
			// first and the order id second, ahead of items sorted as 1, 2, 3.
			items = modify.OrderType?.GetDealTicketItems(modify)?.OrderBy(item => item.SortIndex).ToList() ?? new List<DealTicketItem>();
			items.Insert(0, new DealTicketItem(a.j.쒔(), modify.OrderId, 0));
			items.Insert(0, new DealTicketItem(a.j.쒼(), modify.RequestId, 0));
		}
		else if (request is OrderRequestParameters order)
		{
			string separator = a.j.쒺();
			// This goes through the interface getter, so it may trigger the lookup. A null symbol
			// leaves the quantity and prices as empty text.
			Symbol? symbol = ((ICurrentSymbol)this).CurrentSymbol;
			// A NaN price drops the whole part, separator included, so the description does not
			// end in a dangling separator.
			string price = double.IsNaN(order.Price) ? string.Empty : string.Concat(separator, symbol?.FormatPrice(order.Price));
			string triggerPrice = double.IsNaN(order.TriggerPrice) ? string.Empty : string.Concat(separator, symbol?.FormatPrice(order.TriggerPrice));

			Header = a.j.쒠();
			Description = $"{order.Side}{separator}{symbol?.FormatQuantity(order.Quantity, true, false)}{separator}{order.OrderType?.Name}{separator}{symbol}{price}{triggerPrice}";
			items = order.OrderType?.GetDealTicketItems(order)?.OrderBy(item => item.SortIndex).ToList() ?? new List<DealTicketItem>();
			items.Insert(0, new DealTicketItem(a.j.쒼(), order.RequestId, 0));
		}
		else
		{
			Header = parameters.Type.ToString();
			Description = request != null ? request.Message : string.Empty;
			items = new List<DealTicketItem>();
		}

		CustomAction = OpenDetails;
	}

	private void OpenDetails()
	{
		// The same list built in the constructor is passed, keyed alongside the header.
		Application.Instance.SendCommand(new ApplicationCommandOpenPlugin { Name = a.j.쓞(), Parameters = new PluginParameters(a.j.쓖(), Header).Add(a.j.쓐(), items) });
	}
}
