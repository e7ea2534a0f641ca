/*
 * Turns platform trading requests into order, modify, cancel and exit calls on the engine, and
 * computes position PnL from cached instrument, account, quote and PnL data. Each request is
 * checked against the instrument, account and trade-route maps before anything is sent. The engine
 * calls are made while holding callbackLock. Multi-order placement and modification register a
 * ResponseWaiter in _responseWaiters under a new request id, send that id as the order Context,
 * and block for up to 30 seconds. Cancel and close return success as soon as the call is sent. The
 * static helpers map sides, durations and order types between the platform and engine string
 * constants.
 */
namespace GarmevioVendor
{
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Threading;
	using com.omnesys.rapi;
	using TradingPlatform.BusinessLayer;
	using TradingPlatform.BusinessLayer.Integration;
	using TradingPlatform.BusinessLayer.Utils;

	public sealed partial class GarmevioVendor : Vendor
	{
		/// <summary>
		/// Submits a collection of orders in a specific order and with a specific trigger.
		/// <para>This function covers both order group types: ChainedOrder and OneCancelsOther.</para>
		/// </summary>
		public override TradingOperationResult PlaceMultiOrder(PlaceMultiOrderOrderRequestParameters parameters)
		{
			// Rejects the whole group if any order's account does not resolve to the connection id
			// of this vendor's connection logger, so a group never mixes in accounts from another
			// connection.
			if (parameters.OrderParameters.Any(x => Account.FromId(x.Account?.Id)?.GetConnectionId() != this.connectionLogger?.ConnectionId))
			{
				return TradingOperationResult.CreateError(parameters.RequestId, StrResources.쓀쓘());
			}

			// The increment is atomic, so concurrent requests get distinct ids; the same id goes
			// into every order's Context and is the key for the waiter.
			var responseWaiter = new ResponseWaiter<string>(Interlocked.Increment(ref lastRequestId));
			switch (parameters.GroupOrderType)
			{
				case GroupOrderType.ChainedOrder:
					try
					{
						// ToList forces GetOrderParams to run on every order before the waiter is
						// registered. If any symbol, account or trade route is missing, it throws
						// here, and the catch returns an error without sending anything.
						var orderParamsList = parameters.OrderParameters.Select(x => GetOrderParams(x, responseWaiter.RequestId)).ToList().AsReadOnly();
						_responseWaiters[responseWaiter.RequestId] = responseWaiter;
						// The engine call is made under callbackLock, the same lock every other
						// engine call in this class takes.
						lock (callbackLock)
						{
							garmevioEngine.sendOrderList(orderParamsList);
						}
					}
					catch (Exception ex)
					{
						return TradingOperationResult.CreateError(parameters.RequestId, ex.Message);
					}
					break;

				case GroupOrderType.OneCancelsOther:
					try
					{
						// Same sequence as the chained case, but each order's parameters come from
						// GetOcoOrderParams and the list goes to sendOcaList as one group.
						var orderParamsList = parameters.OrderParameters.Select(x => GetOcoOrderParams(x, responseWaiter.RequestId)).ToList().AsReadOnly();
						_responseWaiters[responseWaiter.RequestId] = responseWaiter;
						lock (callbackLock)
						{
							garmevioEngine.sendOcaList(Constants.ORDER_OPERATION_TYPE_FOCCA, orderParamsList);
						}
					}
					catch (Exception ex)
					{
						return TradingOperationResult.CreateError(parameters.RequestId, ex.Message);
					}
					break;

				default:
					return TradingOperationResult.CreateError(parameters.RequestId, StrResources.쓀쓜());
			}

			// Returns false on timeout. A true result alone is not enough, because Response is
			// also checked below.
			var result = responseWaiter.WaitForResponse(TimeSpan.FromSeconds(30), parameters.CancellationToken);

			// The waiter is removed whatever the outcome, so a late reply finds no entry under
			// this id.
			_responseWaiters.TryRemove(responseWaiter.RequestId, out _);

			if (!result || responseWaiter.Response == null)
			{
				return TradingOperationResult.CreateError(parameters.RequestId, StrResources.쓀쓹());
			}

			return TradingOperationResult.CreateSuccess(responseWaiter.RequestId, null);
		}

		/// <summary>
		/// Modifies an existing order.
		/// </summary>
		public override TradingOperationResult ModifyOrder(ModifyOrderRequestParameters parameters)
		{
			var symbolId = parameters.Symbol.Id;
			if (!_instrumentMap.TryGetValue(symbolId, out var refDataInfo))
			{
				return TradingOperationResult.CreateError(parameters.RequestId, StrResources.쓢쓑());
			}
			if (!_accountsMap.TryGetValue(parameters.Account.Id, out var accountInfo))
			{
				return TradingOperationResult.CreateError(parameters.RequestId, StrResources.쓀쒻());
			}

			_bracketsMap.TryGetValue(parameters.OrderId, out var bracketInfo);
			// True when brackets are added to an order that had none, or all are removed from one
			// that had some.
			bool stopAndProfit = bracketInfo == null &&
				(parameters.TakeProfitItems.Any() || parameters.StopLossItems.Any())
				|| bracketInfo != null && !(parameters.TakeProfitItems.Any() || parameters.StopLossItems.Any());
			// With brackets on both sides, any difference in count or in an item's value also
			// forces a replacement. For example, two stored targets against one requested
			// take-profit gives a count mismatch, so stopAndProfit becomes true.
			if (bracketInfo != null)
			{
				if (!stopAndProfit)
					stopAndProfit = bracketInfo.Targets.Count != parameters.TakeProfitItems.Count || Enumerable.Range(0, bracketInfo.Targets.Count).Any(i => bracketInfo.Targets[i].Ticks != parameters.TakeProfitItems[i].Price);

				if (!stopAndProfit)
					stopAndProfit = bracketInfo.Stops.Count != parameters.StopLossItems.Count || Enumerable.Range(0, bracketInfo.Stops.Count).Any(i => bracketInfo.Stops[i].Ticks != parameters.StopLossItems[i].Price);
			}

			// A bracket change is not sent as a modify. The old order is cancelled, without
			// waiting for the cancel to be confirmed, and a new order built from the modify
			// parameters goes through PlaceOrder.
			if (stopAndProfit)
			{
				lock (callbackLock)
				{
					garmevioEngine.cancelOrder(accountInfo, parameters.OrderId, Constants.ORDER_ENTRY_TYPE_AUTO, null, string.Empty, null);
				}

				return PlaceOrder(new PlaceOrderRequestParameters(parameters));
			}

			// From here the modify follows the wait pattern used by PlaceMultiOrder: a new id, a
			// registered waiter, and the id sent as Context.
			var responseWaiter = new ResponseWaiter<string>(Interlocked.Increment(ref lastRequestId));
			_responseWaiters[responseWaiter.RequestId] = responseWaiter;
			var modifyOrderParams = new ModifyOrderParams
			{
				Context = responseWaiter.RequestId,
				OrderNum = parameters.OrderId,
				Account = accountInfo,
				Symbol = refDataInfo.TradingSymbol ?? refDataInfo.Symbol,
				Exchange = refDataInfo.Exchange,
				OrderType = ToVendorOrderType(parameters.OrderTypeId),
				Qty = (int)parameters.Quantity,
				QtyFlag = true,
				Duration = ToVendorTimeInForce(parameters.TimeInForce),
				UserMsg = parameters.Comment,
			};
			// Each order type fills only the price fields it uses. Every supported type sets the
			// auto entry type. If-touched types also carry the instrument's exchange and symbol as
			// the trigger reference.
			switch (parameters.OrderTypeId)
			{
				case OrderType.Market:
					modifyOrderParams.EntryType = Constants.ORDER_ENTRY_TYPE_AUTO;
					break;

				case OrderType.Limit:
					modifyOrderParams.Price = parameters.Price;
					modifyOrderParams.EntryType = Constants.ORDER_ENTRY_TYPE_AUTO;
					break;

				case OrderType.Stop:
					modifyOrderParams.TriggerPrice = parameters.TriggerPrice;
					modifyOrderParams.EntryType = Constants.ORDER_ENTRY_TYPE_AUTO;
					break;

				case OrderType.StopLimit:
					modifyOrderParams.Price = parameters.Price;
					modifyOrderParams.TriggerPrice = parameters.TriggerPrice;
					modifyOrderParams.EntryType = Constants.ORDER_ENTRY_TYPE_AUTO;
					break;

				case OrderType.MarketIfTouched:
					modifyOrderParams.TriggerPrice = parameters.TriggerPrice;
					modifyOrderParams.TriggerExchange = refDataInfo.Exchange;
					modifyOrderParams.TriggerSymbol = refDataInfo.Symbol;
					modifyOrderParams.EntryType = Constants.ORDER_ENTRY_TYPE_AUTO;
					break;

				case OrderType.LimitIfTouched:
					modifyOrderParams.Price = parameters.Price;
					modifyOrderParams.TriggerPrice = parameters.TriggerPrice;
					modifyOrderParams.TriggerExchange = refDataInfo.Exchange;
					modifyOrderParams.TriggerSymbol = refDataInfo.Symbol;
					modifyOrderParams.EntryType = Constants.ORDER_ENTRY_TYPE_AUTO;
					break;

				// The trailing distance is sent as whole ticks, so any fraction of TrailOffset is
				// dropped by the cast. The trigger price is computed from the cached quote: from
				// the ask plus the offset for a buy, or from the bid minus the offset for a sell.
				// With no cached quote for the symbol, TriggerPrice is left unset.
				case OrderType.TrailingStop:
					modifyOrderParams.TrailByTicksFlag = true;
					modifyOrderParams.TrailByTicks = (int)parameters.TrailOffset;
					if (_quoteMap.TryGetValue(symbolId, out var quote))
					{
						modifyOrderParams.TriggerPrice = parameters.Side == Side.Buy ? parameters.Symbol.CalculatePrice(quote.Ask, parameters.TrailOffset) : parameters.Symbol.CalculatePrice(quote.Bid, -parameters.TrailOffset);
					}
					modifyOrderParams.EntryType = Constants.ORDER_ENTRY_TYPE_AUTO;
					break;

				default:
					// Unsupported order types return an error before anything is sent to the
					// engine.
					return TradingOperationResult.CreateError(parameters.RequestId, StrResources.쓀쓩() + parameters.OrderTypeId);
			}

			// Logs every property of the outgoing modify request.
			DebugPrint(StrResources.쓀쒅() + ReflectionHelper.ToStringAllProperties(modifyOrderParams), StrResources.쓀쓭());
			lock (callbackLock)
			{
				garmevioEngine.modifyOrder(modifyOrderParams);
			}

			var result = responseWaiter.WaitForResponse(TimeSpan.FromSeconds(30), parameters.CancellationToken);

			_responseWaiters.TryRemove(responseWaiter.RequestId, out _);

			if (!result || responseWaiter.Response == null)
			{
				DebugPrint(StrResources.쓀쒖() + result + StrResources.쓀쓡() + responseWaiter.Response + StrResources.쓀쓒(), StrResources.쓀쓭());
				return TradingOperationResult.CreateError(parameters.RequestId, StrResources.쓀쓶());
			}

			DebugPrint(StrResources.쓀쓂() + result + StrResources.쓀쓡() + responseWaiter.Response, StrResources.쓀쓭());
			// Unlike PlaceMultiOrder, success here carries the waiter's response string.
			return TradingOperationResult.CreateSuccess(parameters.RequestId, responseWaiter.Response);
		}

		/// <summary>
		/// Cancels a single order
		/// </summary>
		public override TradingOperationResult CancelOrder(CancelOrderRequestParameters parameters)
		{
			// The account is looked up from the order's own account, and the order id is checked
			// for null or empty before anything is sent.
			if (!_accountsMap.TryGetValue(parameters.Order.Account.Id, out var accountInfo))
			{
				return TradingOperationResult.CreateError(parameters.RequestId, StrResources.쓀쒻());
			}

			if (string.IsNullOrEmpty(parameters.OrderId))
			{
				return TradingOperationResult.CreateError(parameters.RequestId, StrResources.쓀쒽());
			}

			DebugPrint(StrResources.쓀쓨() + parameters.OrderId + StrResources.쓀쒎() + accountInfo.AccountId, StrResources.쓀쓔());
			// Nothing waits for a reply. Success only means the cancel call was made without
			// throwing.
			lock (callbackLock)
			{
				garmevioEngine.cancelOrder(accountInfo, parameters.OrderId, Constants.ORDER_ENTRY_TYPE_AUTO, null, string.Empty, null);
			}

			return TradingOperationResult.CreateSuccess(parameters.RequestId, null);
		}

		/// <summary>
		/// Closes an open position
		/// </summary>
		public override TradingOperationResult ClosePosition(ClosePositionRequestParameters parameters)
		{
			if (!_instrumentMap.TryGetValue(parameters.Position.Symbol.Id, out var refDataInfo))
			{
				return TradingOperationResult.CreateError(parameters.RequestId, StrResources.쓢쓑());
			}
			if (!_accountsMap.TryGetValue(parameters.Position.Account.Id, out var accountInfo))
			{
				return TradingOperationResult.CreateError(parameters.RequestId, StrResources.쓀쒻());
			}

			// TradingSymbol is preferred over Symbol when present, the same choice made when
			// orders are built.
			DebugPrint(StrResources.쓀쓓() + (refDataInfo.TradingSymbol ?? refDataInfo.Symbol) + StrResources.쓀쒎() + accountInfo.AccountId, StrResources.쓀쓫());
			lock (callbackLock)
			{
				// Exits the whole position for that account and symbol on the instrument's
				// exchange. The request's quantity is not used, and the method does not wait for
				// the result.
				garmevioEngine.exitPosition(accountInfo, refDataInfo.Exchange, refDataInfo.TradingSymbol ?? refDataInfo.Symbol, Constants.ORDER_ENTRY_TYPE_AUTO, null, null);
			}

			return TradingOperationResult.CreateSuccess(parameters.RequestId, null);
		}

		/// <summary>
		/// This function calculates PnL (profit and loss).
		/// </summary>
		public override PnL CalculatePnL(PnLRequestParameters parameters)
		{
			// Returns null whenever the position id, the cached PnL entry, a usable open PnL, the
			// instrument or the account is missing.
			if (parameters.PositionId == null) return null;

			if (!_pnlMap.TryGetValue(parameters.PositionId, out var pnlInfo)) return null;

			if (!pnlInfo.OpenPnl.Use) return null;

			if (!_instrumentMap.TryGetValue(parameters.Symbol.Id, out var refDataInfo)) return null;
			if (!_accountsMap.TryGetValue(parameters.Account.Id, out var accountInfo)) return null;

			// Gross PnL is computed locally only when the instrument and account currencies match
			// and an average fill price is available; otherwise the server's OpenPnl value is
			// used. Example: a buy with average 100, close 102, quantity 3 and point value 50
			// gives 1 × 2 × 3 × 50 = 300; the same numbers for a sell give -300.
			var grossPnl = refDataInfo.Currency == accountInfo.RmsInfo.Currency && pnlInfo.AvgOpenFillPrice.Use ?
				(parameters.Side == Side.Buy ? 1 : -1) * (parameters.ClosePrice - pnlInfo.AvgOpenFillPrice.Value) * parameters.Quantity * refDataInfo.SinglePointValue
				: pnlInfo.OpenPnl.Value;

			var result = new PnL
			{
				GrossPnL = new PnLItem
				{
					AssetID = refDataInfo.Currency,
					Value = grossPnl,
				}
			};


			// The fee uses the per-product rate found under the account id and then the product
			// code, if that rate is not NaN. Otherwise it uses the account's default commission in
			// the account currency, and failing both it is zero. Either rate is multiplied by 2
			// and the quantity: a rate of 1.25 with quantity 4 gives 10.
			if (openPositions.TryGetValue(parameters.Account.Id, out var productRms) &&
				productRms.TryGetValue(refDataInfo.ProductCode, out var productRmsInfo) &&
				!double.IsNaN(productRmsInfo.CommissionFillRate))
			{
				result.Fee = new PnLItem
				{
					AssetID = refDataInfo.Currency,
					Value = (double)(productRmsInfo.CommissionFillRate * 2 * parameters.Quantity)
				};
			}
			else if (!double.IsNaN(accountInfo.RmsInfo.DefaultCommission))
			{
				result.Fee = new PnLItem
				{
					AssetID = accountInfo.RmsInfo.Currency,
					Value = (double)(accountInfo.RmsInfo.DefaultCommission * 2 * parameters.Quantity)
				};
			}
			else
			{
				result.Fee = new PnLItem
				{
					AssetID = refDataInfo.Currency,
					Value = 0,
				};
			}

			// Net PnL is only filled in when gross and fee share a currency. If the fee came from
			// the default commission in a different account currency, NetPnL stays null.
			if (result.GrossPnL.AssetID == result.Fee.AssetID)
			{
				result.NetPnL = new PnLItem
				{
					AssetID = result.GrossPnL.AssetID,
					Value = result.GrossPnL.Value - result.Fee.Value,
				};
			}


			return result;
		}

		/// <summary>
		/// Errors are thrown rather than returned, so in PlaceMultiOrder one bad order aborts the
		/// whole group before sending.
		/// </summary>
		private OrderParams GetOrderParams(PlaceOrderRequestParameters parameters, long requestId)
		{
			var symbolId = parameters.Symbol.Id;
			if (!_instrumentMap.TryGetValue(symbolId, out var refDataInfo))
			{
				throw new Exception(StrResources.쓢쓑());
			}
			if (!_accountsMap.TryGetValue(parameters.Account.Id, out var accountInfo))
			{
				throw new Exception(StrResources.쓀쒻());
			}
			// Uses the first configured trade route whose exchange matches the instrument's. An
			// exchange with no route throws.
			var tradeRoute = tradeRoutes.TradeRoutes.FirstOrDefault(x => x.Exchange == refDataInfo.Exchange);
			if (tradeRoute == null)
			{
				throw new Exception(StrResources.쓀쑼());
			}

			var orderParams = new OrderParams
			{
				Context = requestId,
				Account = accountInfo,
				Symbol = refDataInfo.TradingSymbol ?? refDataInfo.Symbol,
				Exchange = refDataInfo.Exchange,
				OrderType = ToVendorOrderType(parameters.OrderTypeId),
				BuySellType = ToVendorSide(parameters.Side),
				Qty = (int)parameters.Quantity,
				Duration = ToVendorTimeInForce(parameters.TimeInForce),
				UserMsg = parameters.Comment,
				TradeRoute = tradeRoute.TradeRoute,
				EntryType = Constants.ORDER_ENTRY_TYPE_AUTO,
			};
			switch (parameters.OrderTypeId)
			{
				case OrderType.Market:
					break;

				case OrderType.Limit:
					orderParams.Price = parameters.Price;
					parameters.GetCustomObject(orderParams);
					break;

				case OrderType.Stop:
					orderParams.TriggerPrice = parameters.TriggerPrice;
					parameters.GetCustomObject(orderParams);
					break;

				case OrderType.StopLimit:
					orderParams.Price = parameters.Price;
					orderParams.TriggerPrice = parameters.TriggerPrice;
					parameters.GetCustomObject(orderParams);
					break;

				case OrderType.MarketIfTouched:
					orderParams.TriggerPrice = parameters.TriggerPrice;
					parameters.GetCustomTriggerRefObject(orderParams, refDataInfo);
					parameters.GetCustomObject(orderParams);
					break;

				case OrderType.LimitIfTouched:
					orderParams.Price = parameters.Price;
					orderParams.TriggerPrice = parameters.TriggerPrice;
					parameters.GetCustomTriggerRefObject(orderParams, refDataInfo);
					parameters.GetCustomObject(orderParams);
					break;

				// Trailing stops trail the best ask for buys and the best bid for sells. The
				// initial trigger price is computed as in ModifyOrder and is skipped when no quote
				// is cached.
				case OrderType.TrailingStop:
					orderParams.TrailingStop = true;
					orderParams.TrailByPriceId = parameters.Side == Side.Buy ? Constants.PRICE_ID_BEST_ASK : Constants.PRICE_ID_BEST_BID;
					orderParams.TrailByTicks = (int)parameters.TrailOffset;
					if (_quoteMap.TryGetValue(symbolId, out var quote))
					{
						orderParams.TriggerPrice = parameters.Side == Side.Buy ? parameters.Symbol.CalculatePrice(quote.Ask, parameters.TrailOffset) : parameters.Symbol.CalculatePrice(quote.Bid, -parameters.TrailOffset);
					}
					parameters.GetCustomObject(orderParams);
					break;

				default:
					throw new Exception(StrResources.쓀쓩() + parameters.OrderTypeId);
			}

			// Bracket settings are applied after the type-specific fields, for every supported
			// order type.
			parameters.GetCustomBracketObject(orderParams);

			return orderParams;
		}

		internal static Side ToSide(string buySellType)
		{
			// Any value other than the sell constant, including null, maps to Buy.
			return buySellType == Constants.BUY_SELL_TYPE_SELL ? Side.Sell : Side.Buy;
		}

		/// <summary>
		/// Only Buy and Sell are mapped; any other side throws.
		/// </summary>
		private static string ToVendorSide(Side side)
		{
			return side switch
			{
				Side.Buy => Constants.BUY_SELL_TYPE_BUY,
				Side.Sell => Constants.BUY_SELL_TYPE_SELL,
				_ => throw new Exception(StrResources.쓀쒬()),
			};
		}

		/// <summary>
		/// Only Day, FOK, GTC and IOC are mapped; any other time in force throws, and the calling
		/// request then fails.
		/// </summary>
		private static string ToVendorTimeInForce(TimeInForce timeInForce)
		{
			return timeInForce switch
			{
				TimeInForce.Day => Constants.ORDER_DURATION_DAY,
				TimeInForce.FOK => Constants.ORDER_DURATION_FOK,
				TimeInForce.GTC => Constants.ORDER_DURATION_GTC,
				TimeInForce.IOC => Constants.ORDER_DURATION_IOC,
				_ => throw new Exception(StrResources.쓀쒨()),
			};
		}

		/// <summary>
		/// Engine order types map back to platform order types. A stop-market order is reported as
		/// a trailing stop when stopReference is true. External orders and any unrecognised string
		/// fall back to Market.
		/// </summary>
		private static string ToOrderType(string orderType, bool stopReference)
		{
			if (orderType == Constants.ORDER_TYPE_MARKET)
				return OrderType.Market;
			if (orderType == Constants.ORDER_TYPE_LIMIT)
				return OrderType.Limit;
			if (orderType == Constants.ORDER_TYPE_STOP_MARKET)
				return stopReference ? OrderType.TrailingStop : OrderType.Stop;
			if (orderType == Constants.ORDER_TYPE_STOP_LIMIT)
				return OrderType.StopLimit;
			if (orderType == Constants.ORDER_TYPE_MKT_IF_TOUCHED)
				return OrderType.MarketIfTouched;
			if (orderType == Constants.ORDER_TYPE_LMT_IF_TOUCHED)
				return OrderType.LimitIfTouched;
			if (orderType == Constants.ORDER_TYPE_EXTERNAL)
				return OrderType.Market;
			return OrderType.Market;
		}
	}
}
