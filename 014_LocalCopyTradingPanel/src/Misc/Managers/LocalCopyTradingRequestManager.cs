/*
 * Keeps, per order id, every update seen for that order, and turns each new update into the
 * operation a copy should perform. SaveOrderAndGetRequiredOperation compares the update with the
 * previous one for the same id, then appends it. CleanUpProcessedOrders later drops finished
 * histories. Both methods hold the same lock, so updates and cleanup on different threads do not
 * interleave.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils.EqualityComparers;

namespace LocalCopyTradingPanel.Misc.Managers;

internal class LocalCopyTradingRequestManager : Dictionary<string, List<OrderHistory>>
{
    private readonly object                 _objectLock = new ();
    /// <summary>
    /// Static, shared by all managers; decides whether an update changed any order parameter.
    /// </summary>
    private static readonly OrderComparator InstanceOrderComparator;

    static LocalCopyTradingRequestManager()
    {
        InstanceOrderComparator = new OrderComparator();
    }

    public RequiredOperation SaveOrderAndGetRequiredOperation(OrderHistory currentOrder)
    {
        lock (_objectLock)
        {
            // No stored history for this id: the update is treated as a new order.
            if (!TryGetValue(currentOrder.Id, out var listOrderHistory) || !listOrderHistory.Any())
            {
                Add(currentOrder.Id, [currentOrder]);

                // Example: a limit order first seen as PartiallyFilled gives PlaceOrderAggressive;
                // a market order in that state, or any other status, gives PlaceOrder.
                return currentOrder.Status == OrderStatus.PartiallyFilled && currentOrder.OrderType.Behavior != OrderTypeBehavior.Market
                    ? RequiredOperation.PlaceOrderAggressive
                    : RequiredOperation.PlaceOrder;
            }

            try
            {
                var lastOrder = listOrderHistory.Last();

                // Examples: PartiallyFilled with last execution price 100.5 and current 100.7
                // gives ModifyToAggressiveZone; a repeated Filled gives None, the first Filled
                // gives ClosePosition; any other status gives None when parameters are unchanged,
                // LinkOrders when only the group differs, else ModifyOrder.
                return currentOrder.Status switch
                {
                    OrderStatus.PartiallyFilled => Math.Abs(lastOrder.GetExecutionPrice() - currentOrder.GetExecutionPrice()) > double.Epsilon ? RequiredOperation.ModifyToAggressiveZone : RequiredOperation.None,
                    OrderStatus.Opened          => RequiredOperation.None,
                    OrderStatus.Cancelled       => RequiredOperation.CancelOrder,
                    OrderStatus.Filled          => lastOrder.Status == currentOrder.Status ? RequiredOperation.None : RequiredOperation.ClosePosition,
                    _                           => 
                        InstanceOrderComparator.Equals(lastOrder, currentOrder) 
                            ? RequiredOperation.None :
                              lastOrder.GroupId != currentOrder.GroupId 
                                  ? RequiredOperation.LinkOrders 
                                  : RequiredOperation.ModifyOrder
                };
            }
            finally
            {
                // Runs after the result is computed, so the next update is compared against this
                // one.
                listOrderHistory.Add(currentOrder);
            }
        }
    }

    /// <summary>
    /// Drops a history once its last update is Filled or Canceled and at least a minute old (a
    /// partially filled order still works, so its history stays). The minute leaves room for late
    /// duplicate updates to still be treated as repeats.
    /// </summary>
    public void CleanUpProcessedOrders()
    {
        lock (_objectLock)
        {
            // Read once so every entry is checked against the same moment.
            var dtUtcNow             = Core.Instance.TimeUtils.DateTimeUtcNow;
            // Keys are collected first because removing from the dictionary while enumerating it
            // throws.
            var keysWithForRemove    = new List<string>();
                
            foreach (var (key, value) in this)
            {
                if (value == null || !value.Any())
                {
                    keysWithForRemove.Add(key);
                    continue;
                }

                var lastOrder = value.Last();

                // Histories still working, including partially filled ones, are kept.
                if (lastOrder.Status != OrderStatus.Filled 
                    && lastOrder.Status != OrderStatus.Cancelled)
                {
                    continue;
                }

                // Example: a fill 30 seconds old is kept, one 90 seconds old is removed.
                if (dtUtcNow - lastOrder.LastUpdateTime < TimeSpan.FromMinutes(1))
                {
                    continue;
                }
                    
                keysWithForRemove.Add(key);
            }
                
            keysWithForRemove.ForEach(key => Remove(key));
        }
    }

    private class OrderComparator : IEqualityComparer<OrderHistory>
    {
        private static readonly ListEqualityComparer<SlTpHolder> InstanceComparisonSlTp;

        static OrderComparator()
        {
            InstanceComparisonSlTp = new ListEqualityComparer<SlTpHolder>(
                EqualityComparer<SlTpHolder>.Default
            );
        }

        public bool Equals(OrderHistory x, OrderHistory y)
        {
            // Compares parameters only; Status and Id are not part of equality.
            if (!x.TotalQuantity.Equals(y.TotalQuantity)) return false;
            if (!x.Price.Equals(y.Price)) return false;
            if (!x.TriggerPrice.Equals(y.TriggerPrice)) return false;
            if (!x.TrailOffset.Equals(y.TrailOffset)) return false;
            if (!x.TimeInForce.Equals(y.TimeInForce)) return false;
            if (!x.ExpirationTime.Equals(y.ExpirationTime)) return false;
            if (!Equals(x.GroupId, y.GroupId)) return false;
            if (!EqualityComparer<AdditionalInfoCollection>.Default.Equals(x.AdditionalInfo, y.AdditionalInfo)) return false;
            // Stop-loss and take-profit items are copied to lists and compared with the shared
            // list comparer.
            if (!InstanceComparisonSlTp.Equals(x.StopLossItems.ToList(), y.StopLossItems.ToList())) return false;
            if (!InstanceComparisonSlTp.Equals(x.TakeProfitItems.ToList(), y.TakeProfitItems.ToList())) return false;

            return true;
        }

        public int GetHashCode(OrderHistory orderHistory)
        {
            // Hashes the same fields Equals compares, so equal orders produce equal hashes.
            var r = new HashCode();
            r.Add(orderHistory.TotalQuantity);
            r.Add(orderHistory.Price);
            r.Add(orderHistory.TriggerPrice);
            r.Add(orderHistory.TrailOffset);
            r.Add(orderHistory.TimeInForce);
            r.Add(orderHistory.ExpirationTime);
            r.Add(orderHistory.GroupId);
            r.Add(orderHistory.AdditionalInfo);
            r.Add(InstanceComparisonSlTp.GetHashCode(orderHistory.StopLossItems.ToList()));
            r.Add(InstanceComparisonSlTp.GetHashCode(orderHistory.TakeProfitItems.ToList()));
            return r.ToHashCode();
        }
    }
}
