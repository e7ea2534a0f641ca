/*
 * Keeps the orders and positions of a parent block and a copy block matched, recording each
 * parent-side id against its copied local id in copyBlock.LinkedOrders. Live order events arrive
 * through OnParentOrderAdded and OnCurrentOrderAdded. These hold unmatched orders in per-key pools
 * until an order from the other side shows up, and RemoveExpiredGroups drops pools after a minute.
 * Synchronize runs under syncLock and does a full pass: it can reconcile positions, then matches
 * resting orders and reconciles SL/TP pairs per position. It then cancels unmatched copies, copies
 * unmatched parent orders, and polls until newly placed SL/TP pairs are sent for OCO linking.
 * Three lock objects guard the sync pass, the order pools and the pending OCO links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LocalCopyTradingPanel.BusinessLayer;
using LocalCopyTradingPanel.BusinessLayer.Synchronization;
using LocalCopyTradingPanel.Misc.Extensions;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using LocalCopyTradingPanel.BusinessLayer.Logging;

namespace LocalCopyTradingPanel.SynchronizationPanel
{
    internal class OrdersSynchronizer
    {
        /// <summary>
        /// Resolved on each use through the copy block's parent context; when any step is null, Log
        /// writes nothing.
        /// </summary>
        private ILocalCopyLogger Logger => copyBlock?.ParentContext?.Logger;

        /// <summary>
        /// Synchronize loops on this after a pass, so it stays true while any placed SL/TP pair
        /// still waits for LinkOcoOrders.
        /// </summary>
        private bool IsLinkOcoRequired
        {
            get
            {
                lock (pendingOcoLinksLock)
                {
                    return pendingOcoLinks.Any();
                }
            }
        }
        
        public OrdersSynchronizer(ParentBlock parent, CopyBlock sync, OrderCopier order)
        {
            parentBlock = parent;
            copyBlock = sync;
            orderCopier = order;

            syncLock = new object();

            pendingOcoLinks = [];
            pendingOcoLinksLock = new object();

            orderGroups = new Dictionary<OrderMatchKey, OrderGroup>();
            processedOrderIds = [];
            orderGroupsLock = new object();

            localMainOrderIds = new HashSet<string>();
        }

        /// <summary>
        /// Empties the pools and the processed-id set, so an order seen before can be pooled again;
        /// links already in copyBlock.LinkedOrders are kept.
        /// </summary>
        public void Reset()
        {
            lock (orderGroupsLock)
            {
                orderGroups.Clear();
                processedOrderIds.Clear();
            }
        }

        /// <summary>
        /// Keeps links one-to-one. An empty id on either side does nothing. If remoteOrderId
        /// already points to a different local id, or localOrderId is already claimed by a
        /// different remote id, that old link is unlinked with removeLinkToo set before the new
        /// link is made. An identical existing link is logged and left alone. callerName appears
        /// only in the log lines.
        /// </summary>
        public void LinkOrders(string remoteOrderId,
            string localOrderId,
            [System.Runtime.CompilerServices.CallerMemberName] string callerName = null)
        {
            if (string.IsNullOrEmpty(remoteOrderId) || string.IsNullOrEmpty(localOrderId))
                return;

            if (copyBlock.LinkedOrders.TryGetDirect(remoteOrderId, out string oldLocal))
            {
                if (oldLocal == localOrderId)
                {
                    Log($"Orders {remoteOrderId} and {localOrderId} already linked");
                    return;
                }
                else
                {
                    Log($"Orders mismatch {remoteOrderId} -> {oldLocal}", callerName);
                    copyBlock.LinkedOrders.Unlink(remoteOrderId, oldLocal, true);
                }
            }

            if (copyBlock.LinkedOrders.TryGetReverse(localOrderId, out string haveRemote))
            {
                if (haveRemote == remoteOrderId)
                {
                    Log($"Orders {remoteOrderId} and {localOrderId} already linked");
                    return;
                }
                else
                {
                    Log($"Orders mismatch ({haveRemote}) -> {localOrderId}", callerName);
                    copyBlock.LinkedOrders.Unlink(haveRemote, localOrderId, true);
                }
            }

            // If a link on either id is still present after the unlink calls above, no new link is
            // made.
            if (copyBlock.LinkedOrders.ContainsDirect(remoteOrderId) || copyBlock.LinkedOrders.ContainsReverse(localOrderId))
            {
                Log($"Order already have link {remoteOrderId} {localOrderId}", callerName);
                return;
            }


            copyBlock.LinkedOrders.Link(remoteOrderId, localOrderId);
        }

        /// <summary>
        /// Empty ids are ignored; removeLinkToo is passed through unchanged to LinkedOrders.Unlink.
        /// </summary>
        public void UnlinkOrders(string remoteOrderId, string localOrderId, bool removeLinkToo)
        {
            if (string.IsNullOrEmpty(remoteOrderId) || string.IsNullOrEmpty(localOrderId))
                return;

            copyBlock.LinkedOrders.Unlink(remoteOrderId, localOrderId, removeLinkToo);
        }

        /// <summary>
        /// Accepts an id from either side. The id is tried first as a remote key (direct map) and
        /// then as a local key (reverse map), so the result is the id on the other side.
        /// </summary>
        public bool TryGetLinkedOrderId(string id, out string linkedOrderId)
        {
            linkedOrderId = null;

            if (string.IsNullOrEmpty(id))
                return false;

            return copyBlock.LinkedOrders.TryGetDirect(id, out linkedOrderId) ||
                   copyBlock.LinkedOrders.TryGetReverse(id, out linkedOrderId);
        }

        /// <summary>
        /// Handles a new parent-side order. Non-market orders are pooled under a match key built
        /// from the copy-side symbol. They are paired first-in, first-out with current orders
        /// pooled under the same key. Exceptions are caught and logged so the event source is not
        /// interrupted.
        /// </summary>
        public void OnParentOrderAdded(IOrder newOn1)
        {
            try
            {
                // Orders with no type and market orders are never pooled.
                if (newOn1.OrderType == null ||
                    newOn1.OrderType.Behavior == OrderTypeBehavior.Market)
                    return;

                lock (orderGroupsLock)
                {
                    // HashSet.Add returns false for an id already seen, so each order id is
                    // handled once until Reset.
                    if (!processedOrderIds.Add(newOn1.Id))
                        return;

                    string symbol = newOn1.Symbol.Id;
                    // When the parent symbol has a mapping, the mapped symbol id goes into the
                    // key, so a parent order and its copy on a different symbol share one key.
                    if (copyBlock.SymbolsMapper.TryGetMappedSymbol(newOn1.Symbol.ComplexId, out Symbol val))
                        symbol = val.Id;

                    var key = newOn1.GetMatchKey(symbol);

                    Log($"{key} {newOn1}");

                    // The first order for a key opens a new pool stamped with the current UTC
                    // time, which RemoveExpiredGroups later measures against.
                    if (!orderGroups.TryGetValue(key, out var group))
                    {
                        var time = TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.DateTimeUtcNow;
                        Log($"{time:HH:mm:ss.fff} Group not found so creating new {newOn1}");
                        group = new OrderGroup(time);
                        group.ParentOrders.Add(newOn1);
                        orderGroups.Add(key, group);
                        return;
                    }

                    // With no current orders waiting, the parent order joins the queue of parent
                    // orders.
                    if (!group.CurrentOrders.Any())
                    {
                        group.ParentOrders.Add(newOn1);
                        Log(
                            $"Added to parent. Orders = {string.Join(" ", group.ParentOrders.Select(x => x.Id))}");
                    }
                    else
                    {
                        // The oldest waiting current order is the only candidate checked.
                        var otherOrder = group.CurrentOrders[0];
                        Log($"{newOn1} order found pair {otherOrder}");

                        // If the check fails, the candidate stays queued, newOn1 is not added to
                        // the pool, and its id stays in processedOrderIds.
                        if (!LinkOrderCheck(newOn1, otherOrder))
                            return;

                        // The current order leaves the queue only after the check succeeds.
                        group.CurrentOrders.RemoveAt(0);

                        Log($"Successfully linked {newOn1} with {otherOrder}");
                        LinkOrders(newOn1.Id, otherOrder.Id);

                        // A pool is removed once both queues are empty; otherwise it stays until
                        // it expires.
                        if (group.IsEmpty)
                            orderGroups.Remove(key);
                    }
                }
            }
            catch (Exception ex)
            {
                Log(ex.GetMessageRecursive());
            }
        }

        /// <summary>
        /// Mirror of OnParentOrderAdded for orders on the copy side. Matching pairs the new order
        /// with the oldest waiting parent order, and the link is made parent id first.
        /// </summary>
        public void OnCurrentOrderAdded(IOrder order)
        {
            try
            {
                if (order.OrderType == null ||
                    order.OrderType.Behavior == OrderTypeBehavior.Market)
                    return;

                lock (orderGroupsLock)
                {
                    if (!processedOrderIds.Add(order.Id))
                        return;

                    // No mapped symbol id is supplied here, while OnParentOrderAdded passes the
                    // copy-side id.
                    var key = order.GetMatchKey(null);

                    Log($"{key} {order}");

                    if (!orderGroups.TryGetValue(key, out var group))
                    {
                        var time = TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.DateTimeUtcNow;
                        Log($"{time:HH:mm:ss.fff} Group not found so creating new {order}");
                        group = new OrderGroup(time);
                        group.CurrentOrders.Add(order);
                        orderGroups.Add(key, group);
                        return;
                    }

                    if (!group.ParentOrders.Any())
                    {
                        group.CurrentOrders.Add(order);
                        Log(
                            $"Added to current. Orders = {string.Join(" ", group.CurrentOrders.Select(x => x.Id))}");
                    }
                    else
                    {
                        var parentOrder = group.ParentOrders[0];
                        Log($"{parentOrder} order found pair {order}");

                        if (!LinkOrderCheck(parentOrder, order))
                            return;

                        group.ParentOrders.RemoveAt(0);

                        Log($"Successfully linked {parentOrder} with {order}");
                        LinkOrders(parentOrder.Id, order.Id);
                        if (group.IsEmpty)
                            orderGroups.Remove(key);
                    }
                }
            }
            catch (Exception ex)
            {
                Log(ex.GetMessageRecursive());
            }
        }

        /// <summary>
        /// Drops the link of an order that has become a main order. With isFromRemoteMainOrder,
        /// localOrder.Id is passed as the remote key. Otherwise the id is first recorded in
        /// localMainOrderIds, which LinkOcoOrders uses to drop pending SL/TP pairs, and is passed
        /// as the local key. removeLinkToo is false in both cases.
        /// </summary>
        public void UnlinkMainOrder(IOrder localOrder, bool isFromRemoteMainOrder)
        {
            string linkedOrderId;

            if (isFromRemoteMainOrder) // new main order from remote
            {
                if (TryGetLinkedOrderId(localOrder.Id, out linkedOrderId))
                {
                    Log($"{localOrder} Remove main linked order {localOrder.Id} <- {linkedOrderId}");
                    UnlinkOrders(localOrder.Id, linkedOrderId, false);
                }
            }
            else // new main order from local
            {
                localMainOrderIds.Add(localOrder.Id);

                if (TryGetLinkedOrderId(localOrder.Id, out linkedOrderId))
                {
                    Log($"{localOrder} Remove main linked order {linkedOrderId} <- {localOrder.Id}");
                    UnlinkOrders(linkedOrderId, localOrder.Id, false);
                }
            }
        }

        /// <summary>
        /// Removes pools at least one minute old. Example: a pool created at 10:00:00.000 is
        /// removed by a call at 10:01:00.000, because the test is &gt;=. processedOrderIds is not
        /// touched, so ids from removed pools are not pooled again until Reset.
        /// </summary>
        public void RemoveExpiredGroups()
        {
            try
            {
                // Keys are collected first because the dictionary cannot be changed while it is
                // being enumerated.
                var deleteOrders = new List<OrderMatchKey>();
                var time = TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.DateTimeUtcNow;

                lock (orderGroupsLock)
                {
                    foreach (var key in orderGroups)
                    {
                        if (time - key.Value.CreationTime >= TimeSpan.FromMinutes(1))
                            deleteOrders.Add(key.Key);
                    }

                    foreach (var key in deleteOrders)
                        orderGroups.Remove(key);
                }
            }
            catch (Exception ex)
            {
                Log(ex.GetMessageRecursive());
            }
        }

        /// <summary>
        /// Runs one full synchronization under syncLock, so it cannot overlap with another pass or
        /// with ExecuteLocked. Positions are reconciled only when isForcedLink is set, and always
        /// before orders. Any exception goes to the platform logger.
        /// </summary>
        public void Synchronize(CopySession копированиеСделокNow,
            ParentBlock перепривязка,
            bool isForcedLink = false)
        {
            lock (syncLock)
            {
                try
                {
                    if (isForcedLink)
                    {
                        SynchronizePositions(копированиеСделокNow, перепривязка);
                    }

                    SynchronizeOrders(копированиеСделокNow, перепривязка);

                    // Each pending entry leaves the list when linked, when its ids hit
                    // localMainOrderIds, or once older than five seconds. So this loop ends, while
                    // holding syncLock throughout.
                    while (IsLinkOcoRequired)
                    {
                        // Blocks the calling thread for 500 ms between polls, giving placed SL/TP
                        // orders time to appear in Core.Instance.Orders.
                        System.Threading.Tasks.Task.Delay(500).Wait();
                        LinkOcoOrders();
                    }
                }
                catch (Exception ex)
                {
                    TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(ex);
                }
            }
        }

        /// <summary>
        /// Pairs parent and copy positions by side and symbol. Pairs with equal expected quantity
        /// are left alone, and pairs with a quantity difference are adjusted by a market order.
        /// Leftover copy positions are closed and leftover parent positions are copied whole.
        /// </summary>
        private void SynchronizePositions(CopySession копированиеСделокNow, ParentBlock перепривязка)
        {
            var parentPositions = TradingPlatform.BusinessLayer.Core.Instance.Positions
                .Where(перепривязка.IsRelatedTradingObject).ToList();
            var currentPositions = TradingPlatform.BusinessLayer.Core.Instance.Positions
                .Where(copyBlock.IsRelatedTradingObject).ToList();

            Log(
                $"{parentPositions.Count} parent copy positions and {currentPositions.Count} execution positions");

            var loopList = new List<PositionDelta>();

            for (var i = 0; i < parentPositions.Count; i++)
            {
                var source = parentPositions[i];

                for (var j = 0; j < currentPositions.Count; j++)
                {
                    var target = currentPositions[j];

                    Log($"Pair positions {source} {target}");

                    // A false result with a numeric delta means side and symbol match but the
                    // quantity differs; delta is the expected copy quantity minus the actual one.
                    if (!LinkOrderCheck(source, target, out var delta))
                    {
                        Log($"Not copied delta = {delta}");

                        // NaN means side or symbol differ, so the next copy position is tried.
                        if (double.IsNaN(delta))
                            continue;

                        loopList.Add(new PositionDelta(source, target, delta));
                        currentPositions.Remove(target);
                        parentPositions.Remove(source);

                        // Both lists just lost an item; i-- lets the outer i++ revisit index i,
                        // which now holds the next parent position. The break makes j-- have no
                        // effect.
                        i--;
                        j--;
                        break;
                    }

                    Log("Copied delta ==  0");

                    currentPositions.Remove(target);
                    parentPositions.Remove(source);

                    i--;
                    j--;
                    break;
                }
            }

            // Copy positions with no parent counterpart are closed in full.
            foreach (var item in currentPositions)
            {
                Log($"Out Position list remove {item}");
                ClosePosition(item);
            }

            foreach (var item in parentPositions)
            {
                Log($"In Position list execute {item}");

                // Parent positions with no copy are wrapped as PositionOrder and copied at their
                // full quantity.
                orderCopier.CopyOrder(копированиеСделокNow, new PositionOrder(item), item.Quantity, false, out string _);
            }

            foreach (var item in loopList)
            {
                Log($"LoopIntList execute {item}");

                // Uses the first market order type on the copy position's connection that allows
                // normal order usage.
                var orderType = item.CurrentPosition.Connection?.BusinessObjects?.OrderTypes.FirstOrDefault(x =>
                    x.Behavior == OrderTypeBehavior.Market &&
                    x.Usage.HasFlag(OrderTypeUsage.Order));

                if (orderType == null)
                {
                    Logger?.LogTrading(item.CurrentPosition.Connection?.Name, "Can't find market order type");
                    continue;
                }

                var a = new PlaceOrderRequestParameters
                {
                    Symbol = item.CurrentPosition.Symbol,
                    Account = item.CurrentPosition.Account,
                    OrderTypeId = orderType.Id
                };

                // A positive delta grows the copy position, a negative one shrinks it. Example:
                // expected 3, actual 2 gives delta 1, so a buy of 1 for a long position. Expected
                // 1, actual 3 gives delta -2, so a sell of 2.
                a.Side = item.QuantityDelta > 0
                    ? item.CurrentPosition.Side
                    : (item.CurrentPosition.Side == Side.Buy ? Side.Sell : Side.Buy);

                a.Quantity = Math.Abs(item.QuantityDelta);

                a.SendingSource = $"{parentBlock.BotName}";

                Log($"Execute order {a}");

                // Waits on the connection's request limiter, when one is set, before sending.
                a.Symbol.Connection.Limitation?.Wait(a.Type, a.CancellationToken);

                TradingPlatform.BusinessLayer.Core.Instance.PlaceOrder(a);
            }
        }

        /// <summary>
        /// Order phase of a pass. Matched orders are linked, and grouped SL/TP orders are moved out
        /// of both unmatched lists and handled per position. Remaining copy orders are canceled,
        /// and remaining parent orders are copied at their remaining quantity.
        /// </summary>
        private void SynchronizeOrders(CopySession копированиеСделокNow, ParentBlock перепривязка)
        {
            MatchOrders(перепривязка, out var tempParent, out var tempCurrent);

            var parentOcoOrders = ExtractOcoOrders(tempParent);
            var currentOcoOrders = ExtractOcoOrders(tempCurrent);

            SynchronizeOcoGroups(копированиеСделокNow, parentOcoOrders, currentOcoOrders);

            foreach (var current in tempCurrent)
            {
                // A copy order stays when its linked parent order is recorded in
                // parentBlock.OrderStates as filled or partially filled.
                if (TryGetLinkedOrderId(current.Id, out var linkedOrderId) &&
                    parentBlock.OrderStates.TryGetValue(linkedOrderId, out var state) &&
                    (state.IsFilled || state.IsPartialFilled))
                {
                    Log($"Parent order is filled so current order stays {current}");
                    continue;
                }

                Log($"Cancel order {current}");
                CancelOrder(current);
            }

            foreach (var parent in tempParent)
            {
                Log($"Record parent & not existent execute {parent} mr = {parent.RemainingQuantity}");

                orderCopier.CopyOrder(копированиеСделокNow, parent, parent.RemainingQuantity, false, out string _);
            }
        }

        /// <summary>
        /// Links every non-bracket, non-market parent order to the first copy order that passes
        /// LinkOrderCheck. Both lists keep only what stayed unmatched, brackets included, and are
        /// returned through the out parameters.
        /// </summary>
        private void MatchOrders(ParentBlock перепривязка, out List<Order> tempParent, out List<Order> tempCurrent)
        {
            tempParent = new List<Order>();
            tempCurrent = new List<Order>();

            var parentOrders = TradingPlatform.BusinessLayer.Core.Instance.Orders
                .Where(перепривязка.IsRelatedTradingObject)
                .Where(x => x.OrderType?.Behavior != OrderTypeBehavior.Market)
                .ToList();
            var currentOrders = TradingPlatform.BusinessLayer.Core.Instance.Orders
                .Where(copyBlock.IsRelatedTradingObject)
                .Where(x => x.OrderType?.Behavior != OrderTypeBehavior.Market)
                .ToList();

            Log($"{parentOrders.Count} parent orders and {currentOrders.Count} current orders");

            // With nothing on either side the out lists stay empty.
            if (!parentOrders.Any() && !currentOrders.Any())
                return;

            for (var i = 0; i < parentOrders.Count; i++)
            {
                var parent = parentOrders[i];

                if (parent.IsBracket())
                {
                    Log($"Skip bracket order {parent}");
                    continue;
                }

                for (var j = 0; j < currentOrders.Count; j++)
                {
                    var current = currentOrders[j];

                    if (current.IsBracket())
                    {
                        Log($"Skip bracket order {current}");
                        continue;
                    }

                    Log($"parent {parent} current {current}");

                    if (!LinkOrderCheck(parent, current))
                    {
                        Log("match = false");
                        continue;
                    }

                    Log($"Successfully linked {parent} with {current}");
                    LinkOrders(parent.Id, current.Id);

                    currentOrders.Remove(current);
                    parentOrders.Remove(parent);

                    // Same index step-back as in SynchronizePositions: the outer loop revisits
                    // index i after the removal.
                    i--;
                    j--;
                    break;
                }
            }

            tempParent = parentOrders;
            tempCurrent = currentOrders;
        }

        /// <summary>
        /// Reconciles SL/TP pairs position by position. A parent position with no copy counterpart
        /// has each pair copied at its own quantity. A matched but unsynchronized pair set is
        /// canceled, redistributed over the copy position and placed again. Copy positions with no
        /// parent are closed and their pairs canceled.
        /// </summary>
        private void SynchronizeOcoGroups(CopySession копированиеСделокNow, List<Order> parentOrders, List<Order> currentOrders)
        {
            var parentGroups = GroupByPosition(parentOrders);
            var currentGroups = GroupByPosition(currentOrders);

            Log($"{parentGroups.Count} parent OCO positions and {currentGroups.Count} current OCO positions");

            foreach (var parentGroup in parentGroups)
            {
                // Positions pair on side and symbol only; each copy group is used at most once
                // because it is removed right after.
                var currentGroup = currentGroups.FirstOrDefault(x => LinkOrderCheck(parentGroup.Position, x.Position));

                if (currentGroup == null)
                {
                    Log($"Current OCO group not found for {parentGroup} so all groups are copied");

                    foreach (var ocoGroup in parentGroup.OcoGroups)
                        CopyOcoGroup(копированиеСделокNow, ocoGroup, ocoGroup.Quantity, false);

                    continue;
                }

                Log($"OCO pair {parentGroup} {currentGroup}");
                currentGroups.Remove(currentGroup);

                // IsOcoSynchronized can itself modify copy orders and relink them before
                // returning.
                if (IsOcoSynchronized(parentGroup, currentGroup))
                {
                    Log("OCO groups are synchronized");
                    continue;
                }

                Log("OCO groups are not synchronized");

                foreach (var ocoGroup in currentGroup.OcoGroups)
                {
                    Log($"Cancel SL {ocoGroup.StopLoss}");
                    CancelAndUnlink(ocoGroup.StopLoss);
                    Log($"Cancel TP {ocoGroup.TakeProfit}");
                    CancelAndUnlink(ocoGroup.TakeProfit);
                }

                // If the copy group has no position, the copy connection is searched by account,
                // symbol id and side.
                var position = currentGroup.Position ??
                               copyBlock.Connection?.BusinessObjects?.Positions.FirstOrDefault(x =>
                                   x.Account.Equals(copyBlock.Account) &&
                                   x.Symbol.Id == parentGroup.Position.Symbol.Id &&
                                   x.Side == parentGroup.Position.Side);

                if (position == null)
                    continue;

                // Parent pairs are sorted by quantity, and quantities[i] is placed against
                // parentOco[i].
                var parentOco = parentGroup.OcoGroups.OrderBy(x => x.Quantity).ToArray();
                var parentQuantities = parentOco.Select(x => x.Quantity).ToArray();

                double[] quantities;
                try
                {
                    Log($"Parent qty {parentQuantities.FormatQuantities(parentGroup.Position.Symbol)} and current pos qty {position.Quantity}");
                    // On a distribution failure the copy orders, already canceled above, are not
                    // replaced in this pass.
                    quantities = DistributeQuantities(parentQuantities, parentGroup.Position.Quantity, position.Quantity, position.Symbol);
                }
                catch (Exception ex)
                {
                    Log(ex.GetMessageRecursive());
                    continue;
                }

                Log($"Parent {parentQuantities.FormatQuantities(position.Symbol)} to current {quantities.FormatQuantities(position.Symbol)}");

                // Stops placing once the placed sum reaches the position quantity. Example:
                // position 2 with quantities [0.5, 1.5] places both, and any further entry would
                // be skipped. Zero or negative entries are never placed.
                var placedQuantity = 0d;
                for (var i = 0; i < quantities.Length; i++)
                {
                    if (placedQuantity >= position.Quantity)
                    {
                        Log($"Position quantity {position.Quantity} is covered, quantities {quantities.FormatQuantities(position.Symbol)}");
                        break;
                    }

                    var quantity = quantities[i];
                    if (quantity <= 0)
                        continue;

                    placedQuantity += quantity;
                    CopyOcoGroup(копированиеСделокNow, parentOco[i], quantity, true);
                }
            }

            foreach (var currentGroup in currentGroups)
            {
                Log($"Close position without parent {currentGroup}");
                ClosePosition(currentGroup.Position);

                foreach (var ocoGroup in currentGroup.OcoGroups)
                {
                    Log($"Cancel SL {ocoGroup.StopLoss}");
                    CancelAndUnlink(ocoGroup.StopLoss);
                    Log($"Cancel TP {ocoGroup.TakeProfit}");
                    CancelAndUnlink(ocoGroup.TakeProfit);
                }
            }

            // Cancels a copy order, ignoring null, and removes its link with removeLinkToo set,
            // passing the order's own id as the local side.
            void CancelAndUnlink(Order o)
            {
                if (o == null)
                    return;

                CancelOrder(o);

                if (!TryGetLinkedOrderId(o.Id, out var linkedOrderId))
                    return;

                Log($"Remove linked order {linkedOrderId} <- {o.Id}");
                UnlinkOrders(linkedOrderId, o.Id, true);
            }
        }

        /// <summary>
        /// Copies the stop loss and then the take profit at quantity delta. The pair is queued for
        /// OCO linking only when both copies returned a non-empty order id.
        /// </summary>
        private void CopyOcoGroup(CopySession копированиеСделокNow, OcoGroup ocoGroup, double delta, bool isSpecial)
        {
            Log($"Record main SL = {ocoGroup.StopLoss} target quantity = {delta}");
            orderCopier.CopyOrder(копированиеСделокNow, ocoGroup.StopLoss, delta, isSpecial, out string idResSL);
            Log($"Record main SL result = {idResSL}");

            Log($"Update main TP = {ocoGroup.TakeProfit} target quantity = {delta}");
            orderCopier.CopyOrder(копированиеСделокNow, ocoGroup.TakeProfit, delta, isSpecial, out string idResTP);
            Log($"Update main TP result = {idResTP}");

            if (!string.IsNullOrEmpty(idResSL) && !string.IsNullOrEmpty(idResTP))
                lock (pendingOcoLinksLock)
                {
                    var utcNow = TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.DateTimeUtcNow;
                    Log($"Added to linking ids orderResultSl={idResSL} orderResultTP={idResTP} has been sent at {utcNow:HH:mm:ss.fff}");
                    pendingOcoLinks.Add(new(new List<string> { idResSL, idResTP }, utcNow));
                }
        }

        /// <summary>
        /// Resolves each pending SL/TP pair against the copy connection's live orders. When both
        /// are found, the entry is removed and a LinkOCORequestParameters custom request is sent.
        /// Otherwise the entry is dropped after five seconds. It is also dropped when a missing id
        /// was recorded as a local main order, and then any found orders of that pair are canceled.
        /// Any other entry waits for the next poll.
        /// </summary>
        private void LinkOcoOrders()
        {
            lock (pendingOcoLinksLock)
            {
                for (var i = 0; i < pendingOcoLinks.Count; i++)
                {
                    var linkOrd1 = pendingOcoLinks[i];

                    Log($"Link list check link = {linkOrd1}");

                    var orders = new List<IOrder>();
                    var ostalis = new List<string>();

                    foreach (var id in linkOrd1.OrderIds)
                    {
                        var order = TradingPlatform.BusinessLayer.Core.Instance.Orders.FirstOrDefault(o =>
                            o.ConnectionId == copyBlock.ConnectionId && o.Id == id);
                        if (order != null)
                            orders.Add(order);
                        else
                            ostalis.Add(id);
                    }

                    if (orders.Count < 2 || orders.Any(x => x == null))
                    {
                        Log($"Failed to find one or more orders for binding {string.Join(' ', orders.Select(x => x?.ToString()))}");

                        // Entries older than five seconds are dropped even if an order is still
                        // missing.
                        if (TradingPlatform.BusinessLayer.Core.Instance.TimeUtils.DateTimeUtcNow -
                            linkOrd1.CreationDate > TimeSpan.FromSeconds(5))
                        {
                            Log("Time is up so we delete localised links");
                            pendingOcoLinks.Remove(linkOrd1);
                            // Every Remove inside the loop is followed by i-- so the next entry,
                            // shifted into index i, is not skipped.
                            i--;
                            continue;
                        }

                        if (!ostalis.Any())
                            continue;

                        // Each matched id is consumed from localMainOrderIds, so it drops at most
                        // one pending entry.
                        var ids = ostalis.Intersect(localMainOrderIds).ToArray();

                        if (!ids.Any())
                            continue;

                        foreach (var id in ids)
                            localMainOrderIds.Remove(id);

                        Log($"Remove localis orders {string.Join(", ", ids)}");
                        pendingOcoLinks.Remove(linkOrd1);
                        i--;

                        if (!orders.Any())
                            continue;

                        Log($"Put orders as pair {string.Join(", ", orders)}");

                        // Only instances of Order can be passed to CancelOrder, so other IOrder
                        // implementations are skipped.
                        foreach (var order in orders.OfType<Order>())
                        {
                            CancelOrder(order);
                        }

                        continue;
                    }

                    Log("Put orders as pair");
                    pendingOcoLinks.Remove(linkOrd1);
                    i--;

                    TradingPlatform.BusinessLayer.Core.Instance.SendCustomRequest(
                        copyBlock.ConnectionId, new LinkOCORequestParameters
                        {
                            OrdersToLink = orders
                        });
                }
            }
        }

        /// <summary>
        /// Compares newOn2's total quantity with the quantity newOn1 would be copied at for
        /// newOn2's symbol and account. error is expected minus actual and must be exactly zero.
        /// Example: multiplier 2, newOn1 quantity 1.5, newOn2 quantity 2 gives expected 3, error 1,
        /// no match.
        /// </summary>
        private bool IsQuantityMatch(IOrder newOn1, IOrder newOn2, out double error)
        {
            error = 0;

            // Two zero quantities match without calculating.
            if (newOn1.TotalQuantity == 0 && newOn2.TotalQuantity == 0)
                return true;

            var request = new PlaceOrderRequestParameters(newOn1);

            var expectedRemainingQuantity2 =
                CalculateQuantity(request, newOn2.Symbol, newOn2.Account);

            error = expectedRemainingQuantity2 - newOn2.TotalQuantity;

            return error == 0;
        }

        /// <summary>
        /// In Multiplier mode, scales the request quantity and rounds it with RoundToIncrement to
        /// the symbol's LotStep, for example 1.5 × 2 = 3 with step 0.5. Every other mode defers to
        /// QuantityCalculator.
        /// </summary>
        public double CalculateQuantity(OrderRequestParameters request, Symbol symbol, Account account)
        {
            if (copyBlock.QuantityMode != LocalCopyTradingQuantityMode.Multiplier)
                return QuantityCalculator.Calculate(request, symbol, account);

            var q = CoreMath.RoundToIncrement(request.Quantity * copyBlock.QuantityMultiplier, symbol.LotStep);
            return q;
        }

        /// <summary>
        /// Spreads the current total over the parent parts in proportion. Each part is scaled by
        /// currentTotal / parentTotal, rounded to LotStep and raised to at least MinLot. The
        /// largest part then takes up any difference from the rounded target. Example: parts [2, 2,
        /// 4], parentTotal 8, currentTotal 2, step 0.5, MinLot 0.5 give [0.5, 0.5, 1] with sum 2 =
        /// target. With MinLot 1 they give [1, 1, 1], the excess is 1, and the largest part cannot
        /// drop, so it throws.
        /// </summary>
        internal static double[] DistributeQuantities(double[] parentQuantities, double parentTotal, double currentTotal, Symbol symbol)
        {
            // When every part is zero, the input array itself is returned.
            if (parentQuantities.All(x => x == 0))
                return parentQuantities;

            var result = new double[parentQuantities.Length];
            var sum = 0d;

            for (var i = 0; i < parentQuantities.Length; i++)
            {
                var quantity = CoreMath.RoundToIncrement(parentQuantities[i] / parentTotal * currentTotal, symbol.LotStep);
                quantity = Math.Max(symbol.MinLot, quantity);
                result[i] = quantity;
                sum += quantity;
            }

            // The target never exceeds currentTotal.
            var targetTotal = Math.Min(currentTotal,
                CoreMath.RoundToIncrement(parentQuantities.Sum() / parentTotal * currentTotal, symbol.LotStep));

            // The result is also returned as is when its sum equals the unscaled parent sum.
            if (sum == targetTotal || sum == parentQuantities.Sum())
                return result;

            // GetMax returns a reference to the largest entry, so the assignments below change the
            // result array itself.
            ref var max = ref result.GetMax();

            if (sum > targetTotal)
            {
                var excess = sum - targetTotal;

                // Excess is taken off only if the largest part stays above MinLot; otherwise
                // InvalidOperationException is thrown, which callers catch and log.
                if (max - excess > symbol.MinLot)
                    max -= excess;
                else
                    throw new InvalidOperationException(
                        $"Can't distribute quantities {parentQuantities.FormatQuantities(symbol)} " +
                        $"parent total = {parentTotal} " +
                        $"current total = {currentTotal} " +
                        $"min lot = {symbol.MinLot} " +
                        $"lot step = {symbol.LotStep} " +
                        $"result = {result}");
            }
            else
            {
                // A shortfall is added entirely to the largest part.
                max += targetTotal - sum;
            }

            return result;
        }

        /// <summary>
        /// Side and order type id must match. Symbols match through the symbol mapping or, failing
        /// that, by equal ids.
        /// </summary>
        private bool BaseOrderCheck(IOrder newOn1, IOrder newOn2)
        {
            if (newOn1.Side != newOn2.Side)
                return false;

            if (!YesItSymbol(newOn1.Symbol, newOn2.Symbol))
            {
                if (newOn1.Symbol.Id != newOn2.Symbol.Id)
                    return false;
            }

            if (newOn1.OrderType.Id != newOn2.OrderType.Id)
                return false;

            return true;
        }

        /// <summary>
        /// An existing link between the two ids accepts the pair at once. Otherwise type, side,
        /// symbol, all three prices and the scaled quantity must match.
        /// </summary>
        private bool LinkOrderCheck(IOrder newOn1, IOrder newOn2)
        {
            if (TryGetLinkedOrderId(newOn1.Id, out var id2) && newOn2.Id == id2)
                return true;

            if (!BaseOrderCheck(newOn1, newOn2))
                return false;

            // Price, trigger price and trail offset are each compared with PriceCheck.
            if (!PriceCheck(newOn1.Price, newOn2.Price) ||
                !PriceCheck(newOn1.TriggerPrice, newOn2.TriggerPrice) ||
                !PriceCheck(newOn1.TrailOffset, newOn2.TrailOffset))
                return false;

            if (!IsQuantityMatch(newOn1, newOn2, out var _))
                return false;

            return true;
        }

        /// <summary>
        /// Positions match on side and symbol only; quantity is not compared here.
        /// </summary>
        private bool LinkOrderCheck(Position pos1, Position pos2)
        {
            if (pos1.Side != pos2.Side)
                return false;

            if (!YesItSymbol(pos1.Symbol, pos2.Symbol))
            {
                if (pos1.Symbol.Id != pos2.Symbol.Id)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// targetQuantity stays NaN when side or symbol differ and in RiskManager mode, which skips
        /// the quantity check. Otherwise it is the expected minus actual copy quantity, computed on
        /// PositionOrder wrappers.
        /// </summary>
        private bool LinkOrderCheck(Position parent, Position current, out double targetQuantity)
        {
            targetQuantity = double.NaN;
            if (!LinkOrderCheck(parent, current))
                return false;

            if (copyBlock.QuantityMode == LocalCopyTradingQuantityMode.RiskManager)
                return true;

            if (!IsQuantityMatch(new PositionOrder(parent), new PositionOrder(current), out targetQuantity))
                return false;

            return true;
        }

        /// <summary>
        /// True only when s1 has a mapping and the mapped symbol is the same as s2; callers fall
        /// back to comparing ids.
        /// </summary>
        private bool YesItSymbol(Symbol s1, Symbol s2)
        {
            return copyBlock.SymbolsMapper.TryGetMappedSymbol(s1.ComplexId, out var val)
                   && val.IsSameAs(s2);
        }

        /// <summary>
        /// Runs update under syncLock so it cannot interleave with Synchronize; a null action does
        /// nothing.
        /// </summary>
        public void ExecuteLocked(Action update)
        {
            lock (syncLock)
            {
                update?.Invoke();
            }
        }

        /// <summary>
        /// Moves orders sharing a non-empty GroupId out of machedOrders and into the result,
        /// changing the caller's list. Groups with one order stay in the input list, as do groups
        /// whose first order has no related position.
        /// </summary>
        private List<Order> ExtractOcoOrders(List<Order> machedOrders)
        {
            var result = new List<Order>();
            var oco1Groups = machedOrders.Where(x => !string.IsNullOrEmpty(x.GroupId)).GroupBy(x => x.GroupId);

            foreach (var oco1Group in oco1Groups)
            {
                var groupItems = oco1Group.ToArray();
                if (groupItems.Length == 1 && !string.IsNullOrEmpty(groupItems[0].GroupId))
                {
                    Log($"Group Id is {groupItems.FirstOrDefault()}");
                }
                else
                {
                    if (!groupItems[0].TryGetRelatedPosition(out _))
                    {
                        Log(
                            $"Group {string.Join(' ', groupItems.Select(x => x?.ToString()))} does not have position so only SL/TP are valid");
                        continue;
                    }

                    foreach (var groupItem in groupItems)
                    {
                        machedOrders.Remove(groupItem);
                        result.Add(groupItem);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds one entry per position from GroupId groups of exactly two orders. The close-order
        /// type of the first order decides which of the two is the stop loss. Groups of any other
        /// size, or with no related position or close type, are logged and skipped.
        /// </summary>
        private List<PositionOcoGroups> GroupByPosition(IEnumerable<Order> orders)
        {
            var dic = new Dictionary<Position, PositionOcoGroups>();

            foreach (var ordersGroupByPosition in orders.GroupBy(x => x.GroupId))
            {
                var items = ordersGroupByPosition.ToArray();

                if (items.Length != 2)
                {
                    Log($"frame positions bad length {String.Join(' ', items.Select(x => x?.ToString()))}");
                    continue;
                }

                var order1 = items[0];
                var order2 = items[1];

                if (!order1.TryGetRelatedPosition(out var p))
                {
                    Log($"position not found for order {order1}");
                    continue;
                }

                var closeOrderType = order1.GetCloseOrderType(p);

                if (closeOrderType == null)
                {
                    Log($"close order type is non = order {order1} posiiton {p}");
                    continue;
                }

                // Position objects are the dictionary keys, so pairs for the same position land in
                // one entry.
                if (!dic.TryGetValue(p, out var p2))
                {
                    dic.Add(p, p2 = new PositionOcoGroups(p, new List<OcoGroup>()));
                }

                if (closeOrderType == CloseOrderType.StopLoss)
                    p2.OcoGroups.Add(new(order1, order2));
                else
                    p2.OcoGroups.Add(new(order2, order1));
            }

            return dic.Values.ToList();
        }

        /// <summary>
        /// Checks that the copy position carries the same number of SL/TP pairs, with quantities
        /// scaled from the parent, and with matching execution prices. Pairs on both sides are
        /// matched by rank after sorting by stop-loss execution price. Price checks can modify copy
        /// orders and relink them as a side effect.
        /// </summary>
        private bool IsOcoSynchronized(PositionOcoGroups src, PositionOcoGroups target)
        {
            if (src.OcoGroups.Count != target.OcoGroups.Count)
                return false;

            var originalOco = src.OcoGroups.OrderBy(x => x.StopLoss.GetExecutionPrice()).ToArray();

            var pnlO = originalOco.Select(x => x.Quantity).ToArray();
            var tempParent = src.Position;
            var tempCurrent = target.Position;

            double[] equal;
            try
            {
                Log($"Parent qty {pnlO.FormatQuantities(tempParent.Symbol)} and current pos qty {tempCurrent.Quantity}");
                equal = DistributeQuantities(pnlO, tempParent.Quantity, tempCurrent.Quantity, tempCurrent.Symbol);
            }
            catch (Exception ex)
            {
                Log(ex.GetMessageRecursive());
                return false;
            }

            Log($"Parent {pnlO.FormatQuantities(tempCurrent.Symbol)} to current {equal.FormatQuantities(tempCurrent.Symbol)}");

            var derivativeOco = target.OcoGroups.OrderBy(x => x.StopLoss.GetExecutionPrice()).ToArray();

            var pnlD = derivativeOco.Select(x => x.Quantity).ToArray();
            Log($"Current {pnlD.FormatQuantities(tempCurrent.Symbol)} my current {equal.FormatQuantities(tempCurrent.Symbol)}");

            for (var i = 0; i < equal.Length; i++)
            {
                // A quantity off by one LotStep or more fails. Example: step 0.01, expected 1.00,
                // actual 1.01 gives difference 0.01, not synchronized.
                if (Math.Abs(equal[i] - pnlD[i]) >= target.Position.Symbol.LotStep)
                    return false;
            }

            // Prices are compared only after all quantities passed. Pairs before a failing one may
            // already have been modified.
            for (var g = 0; g < originalOco.Length; g++)
            {
                var originalGroup = originalOco[g];
                var copyGroup = derivativeOco[g];

                if (!ошибкиСинхронизацииStr(originalGroup.StopLoss, copyGroup.StopLoss))
                    return false;

                if (!ошибкиСинхронизацииStr(originalGroup.TakeProfit, copyGroup.TakeProfit))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// When the execution prices differ, modifies targetStr to the source's price, trigger
        /// price, trail offset and additional parameters, keeping its own remaining quantity. A
        /// failed modify, or one returning no order id, gives false. Otherwise the source id is
        /// relinked to the target, or to the id returned by the modify.
        /// </summary>
        private bool ошибкиСинхронизацииStr(IOrder srcStr, IOrder targetStr)
        {
            var srcId = srcStr.Id;
            var targetId = targetStr.Id;

            var srcPrice = srcStr.GetExecutionPrice();
            var targetPrice = targetStr.GetExecutionPrice();

            if (Math.Abs(srcPrice - targetPrice) > double.Epsilon)
            {
                Log($"src str price {srcPrice} does not equal target str price {targetPrice}");

                var modStr = new ModifyOrderRequestParameters(targetStr)
                { AdditionalParameters = new ModifyOrderRequestParameters(srcStr).AdditionalParameters };

                modStr.Quantity = targetStr.RemainingQuantity;
                modStr.Price = srcStr.Price;
                modStr.TriggerPrice = srcStr.TriggerPrice;
                modStr.TrailOffset = srcStr.TrailOffset;
                Log($"Modify order {modStr}");
                targetStr.Symbol.Connection.Limitation?.Wait(modStr.Type, modStr.CancellationToken);
                var res = TradingPlatform.BusinessLayer.Core.Instance.ModifyOrder(modStr);

                if (res.Status != TradingOperationResultStatus.Success || string.IsNullOrEmpty(res.OrderId))
                {
                    Log($"Error while modify {res}");
                    return false;
                }

                targetId = res.OrderId;
            }

            Log($"link again {srcId} -> {targetId}");
            LinkOrders(srcId, targetId);

            return true;
        }

        /// <summary>
        /// Sends a cancel tagged with the bot name after waiting on the connection limiter; the
        /// result is not inspected.
        /// </summary>
        private void CancelOrder(Order o)
        {
            var cancel = new CancelOrderRequestParameters
            {
                Order = o,
                SendingSource = $"{parentBlock.BotName}"
            };

            o.Symbol.Connection.Limitation?.Wait(cancel.Type, cancel.CancellationToken);
            TradingPlatform.BusinessLayer.Core.Instance.CancelOrder(cancel);
        }

        /// <summary>
        /// Closes the whole position quantity; a non-success result is only logged.
        /// </summary>
        private void ClosePosition(Position o)
        {
            var close = new ClosePositionRequestParameters
            {
                Position = o,
                CloseQuantity = o.Quantity,
                SendingSource = $"{parentBlock.BotName}"
            };

            o.Symbol.Connection.Limitation?.Wait(close.Type, close.CancellationToken);
            var res = TradingPlatform.BusinessLayer.Core.Instance.ClosePosition(close);

            if (res.Status != TradingOperationResultStatus.Success)
                Log($"Error while close {res}");
        }

        /// <summary>
        /// Each entry is tagged with the copy block's string form and the calling member's name.
        /// </summary>
        private void Log(string str, [System.Runtime.CompilerServices.CallerMemberName] string callerName = null)
        {
            Logger?.DebugLog(copyBlock.ToString(), str, callerName);
        }

        /// <summary>
        /// Two values that are both NaN or default count as equal, for example 0 against NaN for an
        /// unused trigger price. Anything else needs exact equality, so 1.1 and 1.1000001 differ.
        /// </summary>
        internal static bool PriceCheck(double orig, double rep)
        {
            if (orig.IsNanOrDefault() && rep.IsNanOrDefault())
                return true;

            return orig == rep;
        }
        
        /// <summary>
        /// QuantityDelta is expected minus actual copy quantity; its sign picks the order side in
        /// SynchronizePositions.
        /// </summary>
        private record PositionDelta(Position ParentPosition, Position CurrentPosition, double QuantityDelta)
        {
            public override string ToString()
            {
                return $"Pnl = {ParentPosition} copied {CurrentPosition} delta = {QuantityDelta}";
            }
        }

        /// <summary>
        /// CreationDate is the time the pair was queued; LinkOcoOrders drops the entry five seconds
        /// after it.
        /// </summary>
        private record PendingOcoLink(List<string> OrderIds, DateTime CreationDate)
        {
            public override string ToString()
            {
                return $"{string.Join(' ', OrderIds)} CreationDate={CreationDate:HH:mm:ss.fff}";
            }
        }

        private record OcoGroup(Order StopLoss, Order TakeProfit)
        {
            /// <summary>
            /// Captured once at construction from the stop loss's remaining quantity, so later
            /// fills are not reflected.
            /// </summary>
            public double Quantity { get; } = StopLoss.RemainingQuantity;

            public override string ToString()
            {
                return $"StopLoss = {StopLoss} TakeProfit = {TakeProfit}";
            }
        }

        private record PositionOcoGroups(Position Position, List<OcoGroup> OcoGroups)
        {
            public override string ToString()
            {
                return $"{Position} OcoGroups.Count = {OcoGroups.Count}";
            }
        }

        /// <summary>
        /// CreationTime drives the one-minute expiry. Both lists act as first-in, first-out queues,
        /// with index 0 the oldest order.
        /// </summary>
        private record OrderGroup(DateTime CreationTime)
        {
            public List<IOrder> ParentOrders { get; set; } = new List<IOrder>();
            public List<IOrder> CurrentOrders { get; set; } = new List<IOrder>();
            public bool IsEmpty => ParentOrders.Count == 0 && CurrentOrders.Count == 0;
        }

        private readonly ParentBlock parentBlock;
        private readonly CopyBlock copyBlock;
        private readonly OrderCopier orderCopier;

        private readonly object syncLock;

        /// <summary>
        /// Read and written only under pendingOcoLinksLock.
        /// </summary>
        private readonly List<PendingOcoLink> pendingOcoLinks;
        private readonly object pendingOcoLinksLock;

        /// <summary>
        /// orderGroups and processedOrderIds are read and written only under orderGroupsLock.
        /// </summary>
        private readonly IDictionary<OrderMatchKey, OrderGroup> orderGroups;
        private readonly HashSet<string> processedOrderIds;
        private readonly object orderGroupsLock;

        /// <summary>
        /// Filled by UnlinkMainOrder for local main orders; LinkOcoOrders removes each id it uses
        /// to drop a pending pair.
        /// </summary>
        private readonly HashSet<string> localMainOrderIds;
    }
}
