/*
 * Keeps recently sent order requests so that a later order update can be traced back to the
 * request that caused it. Add stamps each request with the platform's UTC time and records the
 * trading objects that close and cancel requests target at that moment. TryGetRequest walks the
 * list from newest to oldest and picks one of two matchers depending on whether the order is
 * cancelled. RemoveExpired trims entries older than one minute from the front, and all access to
 * the shared list goes through one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.Handlers.Connections.BusinessObjects.Orders.Utils
{
    internal class OrdersTempStorage
    {
        /// <summary>
        /// Entries are appended in the order Add runs, so index order is oldest to newest while the
        /// platform clock moves forward; RemoveExpired relies on this.
        /// </summary>
        private readonly List<StoredRequest> storedRequests;

        private readonly object syncRoot;

        public OrdersTempStorage()
        {
            storedRequests = new List<StoredRequest>();
            syncRoot = new object();
        }

        public void Add(RequestParameters requestParameters)
        {
            ITradingObject[] affectedObjects = GetAffectedObjects(requestParameters);
            lock (syncRoot)
            {
                storedRequests.Add(new StoredRequest(TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.DateTimeUtcNow, requestParameters, affectedObjects));
            }
        }

        public bool TryGetRequest(IOrder order, out RequestParameters requestParameters)
        {
            requestParameters = null;
            // Cancelled orders are compared only with cancel requests; orders in any other status
            // are compared only with place, modify and close requests.
            Func<IOrder, StoredRequest, bool> isMatch = order.Status == OrderStatus.Cancelled ? new Func<IOrder, StoredRequest, bool>(IsMatchingCancelRequest) : new Func<IOrder, StoredRequest, bool>(IsMatchingRequest);
            lock (syncRoot)
            {
                // Newest first, so when several stored requests fit the same order the most recent
                // one wins.
                for (int index = storedRequests.Count - 1; index >= 0; index--)
                {
                    StoredRequest storedRequest = storedRequests[index];
                    if (isMatch(order, storedRequest))
                    {
                        requestParameters = storedRequest.RequestParameters;
                        break;
                    }
                }
            }

            return requestParameters != null;
        }

        public void RemoveExpired()
        {
            DateTime now = TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.DateTimeUtcNow;
            lock (syncRoot)
            {
                // Finds the newest entry older than one minute, and everything before it is
                // removed too. Example: entries aged 105 s, 75 s and 25 s give index 1, so
                // RemoveRange(0, 2) keeps only the 25 s entry.
                int lastExpiredIndex = storedRequests.FindLastIndex(storedRequest => now - storedRequest.StoredAt > TimeSpan.FromMinutes(1.0));
                if (lastExpiredIndex < 0)
                {
                    return;
                }
                storedRequests.RemoveRange(0, lastExpiredIndex + 1);
            }
        }

        public void Clear()
        {
            lock (syncRoot)
            {
                storedRequests.Clear();
            }
        }

        private bool IsMatchingRequest(IOrder order, StoredRequest storedRequest)
        {
            RequestParameters requestParameters = storedRequest.RequestParameters;

            if (requestParameters is PlaceOrderRequestParameters placeRequest)
            {
                // A placed order matches on symbol, account, side and order type, plus a quantity
                // difference below double.Epsilon, which in practice means exactly equal
                // quantities.
                return placeRequest.Symbol.IsSameAs(order.Symbol) && placeRequest.Account.Equals(order.Account) && placeRequest.Side == order.Side && placeRequest.OrderTypeId == order.OrderTypeId && Math.Abs(placeRequest.Quantity - order.TotalQuantity) < double.Epsilon;
            }

            if (requestParameters is ModifyOrderRequestParameters modifyRequest)
            {
                return modifyRequest.OrderId == order.Id;
            }

            if (requestParameters is ClosePositionRequestParameters closeRequest)
            {
                // A close request is recognised by the market order it produces: the opposite side
                // to the position, the same symbol, and a quantity equal to the closed amount.
                return order.OrderType.Behavior == OrderTypeBehavior.Market && order.Side != closeRequest.Position.Side && order.Symbol.IsSameAs(closeRequest.Position.Symbol) && Math.Abs(order.TotalQuantity - closeRequest.CloseQuantity) < double.Epsilon;
            }

            return false;
        }

        private bool IsMatchingCancelRequest(IOrder order, StoredRequest storedRequest)
        {
            // A null list means no id filter. Otherwise the order must be among the objects
            // captured at Add time, so for cancel-all requests an order created after the request
            // was stored never matches.
            if (storedRequest.AffectedObjects != null && storedRequest.AffectedObjects.All(affectedObject => affectedObject.Id != order.Id))
            {
                return false;
            }

            // Any stored request that is not a cancel type falls to the discard arm and is
            // rejected.
            return storedRequest.RequestParameters switch
            {
                CancelAllOpenOrdersRequests.CancelAllOpenOrdersOnAccountRequest cancelAllOpenOrdersOnAccount => cancelAllOpenOrdersOnAccount.AccountComplexIdentifier == order.Account.ComplexId,
                CancelAllOpenOrdersRequests.CancelAllOpenOrdersOnSymbolRequest cancelAllOpenOrdersOnSymbol => cancelAllOpenOrdersOnSymbol.SymbolComplexIdentifier == order.Symbol.ComplexId,
                CancelAllOpenOrdersRequests.CancelAllOpenOrdersOnSymbolAndAccountRequest cancelAllOpenOrdersOnSymbolAndAccount => cancelAllOpenOrdersOnSymbolAndAccount.AccountComplexIdentifier == order.Account.ComplexId && cancelAllOpenOrdersOnSymbolAndAccount.SymbolComplexIdentifier == order.Symbol.ComplexId,
                CancelOrderRequestParameters cancelOrderRequestParameters => cancelOrderRequestParameters.OrderId == order.Id,
                _ => false,
            };
        }

        /// <summary>
        /// Returns the objects a request targets as they are when it is stored: the position for a
        /// close, the order for a single cancel, and a snapshot of matching platform orders for the
        /// cancel-all variants. Place, modify and unknown requests get null.
        /// </summary>
        private static ITradingObject[] GetAffectedObjects(RequestParameters requestParameters)
        {
            if (requestParameters is PlaceOrderRequestParameters || requestParameters is ModifyOrderRequestParameters)
            {
                return null;
            }

            if (requestParameters is ClosePositionRequestParameters closeRequest)
            {
                return new ITradingObject[]
                {
                    closeRequest.Position
                };
            }

            if (requestParameters is CancelOrderRequestParameters cancelRequest)
            {
                return new ITradingObject[]
                {
                    cancelRequest.Order
                };
            }

            if (requestParameters is CancelAllOpenOrdersRequests.CancelAllOpenOrdersOnAccountRequest accountRequest)
            {
                return TradingPlatform.BusinessLayer.Core.Instance.Orders.Where(order => order.Account.ComplexId == accountRequest.AccountComplexIdentifier).ToArray<ITradingObject>();
            }

            if (requestParameters is CancelAllOpenOrdersRequests.CancelAllOpenOrdersOnSymbolRequest symbolRequest)
            {
                return TradingPlatform.BusinessLayer.Core.Instance.Orders.Where(order => order.Symbol.ComplexId == symbolRequest.SymbolComplexIdentifier).ToArray<ITradingObject>();
            }

            if (requestParameters is CancelAllOpenOrdersRequests.CancelAllOpenOrdersOnSymbolAndAccountRequest symbolAndAccountRequest)
            {
                return TradingPlatform.BusinessLayer.Core.Instance.Orders.Where(order => order.Account.ComplexId == symbolAndAccountRequest.AccountComplexIdentifier && order.Symbol.ComplexId == symbolAndAccountRequest.SymbolComplexIdentifier).ToArray<ITradingObject>();
            }

            return null;
        }

        private record StoredRequest(DateTime StoredAt, RequestParameters RequestParameters, ITradingObject[] AffectedObjects);
    }
}
